using BrConstants;
using Constants;
using UnityEngine;

namespace Utilities
{
    public static class Utility
    {
        /// <summary>
        /// FindGameObjectsWithTag sees only active objects, so tagged objects under an inactive
        /// parent survive.
        /// </summary>
        public static void DestroyObjectsByTag(string tag)
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
            {
                Object.Destroy(go);
            }
        }

        /// <summary>
        /// Avatar sprites are single images under Resources named by the avatar code (0 to 10, see
        /// AvatarUser): the round lobby picture in "NtppAsset/Images/Avatar/", and the table views
        /// in "Utility/Avatar/user/front/", ".../side/" and ".../secondfront/".
        /// An unknown code gives null.
        /// </summary>
        public static Sprite GetCircleProfile(int avatar)
        {
            return Resources.Load<Sprite>(ImagePath.RootPath + "/" + ImagePath.Avatar + avatar);
        }

        public static Sprite GetFrontAvatar(int avatar)
        {
            return Resources.Load<Sprite>(BrImagePath.PlayerBoardRootPath2 + "front/" + avatar);
        }

        public static Sprite GetSideAvatar(int avatar)
        {
            return Resources.Load<Sprite>(BrImagePath.PlayerBoardRootPath2 + "side/" + avatar);
        }

        public static Sprite GetSecondFrontAvatar(int avatar)
        {
            return Resources.Load<Sprite>(BrImagePath.PlayerBoardRootPath2 + "secondfront/" + avatar);
        }
    }
}
