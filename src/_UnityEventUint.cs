using System;
using UnityEngine.Events;

/// <summary>
/// A serializable UnityEvent with a uint argument, so the Inspector can wire it.
/// </summary>
[Serializable]
public class _UnityEventUint : UnityEvent<uint>
{
}
