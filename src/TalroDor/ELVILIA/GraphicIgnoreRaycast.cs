/*
 * Refuses every UI raycast, so clicks pass through this rect to whatever lies behind it, and logs
 * each tested screen point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalroDor.ELVILIA{
	[RequireComponent(typeof(RectTransform))]
	public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
	{


		public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera){

			print("screenPoint = " + screenPoint);
			return false;
		}
	}
}
