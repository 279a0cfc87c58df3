/*
 * Contract for box-selectable objects: selected and preSelected flags plus a transform.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable { 
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }
}
