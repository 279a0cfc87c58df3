/*
 * Avatar indices numbered 0 to 10 with no gaps, eleven in all. They fit an eleven-element array
 * directly, with 10 as the highest index.
 */
namespace Constants
{
    public static class AvatarUser
    {
        public const int Prayut = 0;
        public const int Yingluk = 1;
        public const int Trump = 2;
        public const int Monlo = 3;
        public const int CaptianAmerica = 4;
        public const int WonderWoman = 5;
        public const int Kim = 6;
        public const int Pablo = 7;
        public const int Chuwit = 8;
        public const int XiJinping = 9;
        public const int Mark = 10;
    }
}
