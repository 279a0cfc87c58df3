/*
 * Shows the formatted build version in the attached Text when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

using Valralix.Build;

[RequireComponent(typeof(Text))]
public class BuildVersionTextHelper : MonoBehaviour {

    void Start()
    {
        GetComponent<Text>().text = BuildVersion.GetBuildVersion().FormatedString;
    }

}
