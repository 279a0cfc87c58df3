/*
 * Loads a Resources text asset by name, stripping '.json' because Resources paths omit extensions.
 */
using UnityEngine;

namespace Helpers
{
    // ReSharper disable once UnusedType.Global
    public static class BrJsonHelper
    {
        public static string GetJsonFileData(string fileName)
        {
            return Resources.Load<TextAsset>("BrAsset/Json/" + fileName.Replace(".json", "")).text;
        }
    }
}
