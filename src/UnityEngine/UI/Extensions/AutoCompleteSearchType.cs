/*
 * Enum choosing between two autocomplete search ways: ArraySort or Linq.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	public enum AutoCompleteSearchType
	{
		ArraySort,
		Linq
	}

}
