/*
 * Holds one card as its first child and can animate its original card, startItem, back into place.
 * moveToZero turns off the GridLayoutGroup and starts the moving coroutine. The coroutine moves
 * the card under Manager.MovingCardParent, steps it toward the slot, re-parents it and turns the
 * grid back on so the layout positions it. It then optionally notifies IHasChanged listeners. The
 * static movingObject flag is true while any slot is running this animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace chanceCalc
{

	public class ItemSlot : MonoBehaviour, IDropHandler
	{
		public static bool movingObject;
		public GameObject item {
			get
			{
				if (transform.childCount > 0)
					return transform.GetChild (0).gameObject;
				else
					return null;
			}
		}

		public Transform startItem;

		public Transform grapic;
		public Vector2 GraphicSize
		{
			get {
				if (grapic)
					return grapic.GetComponent<RectTransform> ().sizeDelta;
				else
					return -Vector2.one;
			}
		}

		public UnityEngine.UI.GridLayoutGroup grid {
			get {
				return GetComponent<UnityEngine.UI.GridLayoutGroup> ();
			}
		}

		public void Start()
		{
			if(item)
				startItem = item.transform;
		}


		public void moveToZero(bool doCalc, bool snap = false) {
			grid.enabled = false;
			StartCoroutine (moving (doCalc, snap));

		}

		bool _movingRunnin;

		public bool movingRunnin {
			get {
				return _movingRunnin;
			}
		}

		IEnumerator moving(bool doCalc, bool snap = false) {
			// A call made while the animation is already running ends at once and does nothing.
			if (!_movingRunnin) {
				bool isVisible = startItem.gameObject.activeInHierarchy;
				_movingRunnin = true;
				movingObject = true;
				grid.enabled = false;
				Transform tmpItem = startItem;
				Vector3 pos = tmpItem.position;
				// The direction is taken before re-parenting, while the item's on-screen position
				// is still valid.
				Vector3 normal = (transform.position - (tmpItem.position)).normalized;
				tmpItem.SetParent (Manager.MovingCardParent);
				tmpItem.SendMessage ("ResetSize", SendMessageOptions.DontRequireReceiver);
				tmpItem.SendMessage ("ResetScale", SendMessageOptions.DontRequireReceiver);
				// Hidden items and snap requests skip the animation and are placed immediately.
				if (isVisible && !snap) {
					float dist = Vector3.Distance (transform.position, pos);

					if (dist / 15 < 1) {
						while (dist > 60) {
							movingObject = true;
							dist = Vector3.Distance (transform.position, pos);
							tmpItem.position = pos += (normal * 30);
							yield return new WaitForEndOfFrame ();
						}
					} else {
						int step = 0;
						// Example: at a distance of 300 each step is 20, covering the gap in 15
						// frames.
						float stepSize = dist / 15;
						while (step < 15) {
							movingObject = true;
							tmpItem.position = pos += (normal * stepSize);
							step++;
							yield return new WaitForEndOfFrame ();
						}
					}
				}
				tmpItem.SetParent (this.transform);
				// The grid, once re-enabled, decides the item's final position inside the slot.
				tmpItem.position = Vector3.zero;
				_movingRunnin = false;
				grid.enabled = true;
				movingObject = false;
				if (doCalc)
					ExecuteEvents.ExecuteHierarchy<IHasChanged> (gameObject, null, (x,y) => x.onHasChanged ());
			}
		}


		void changeSize(Vector3 v3) {
			// Called through SendMessage by ItemDrag to highlight or reset this slot.
			if(grapic)
			grapic.localScale = v3;
		}


		#region IDropHandler implementation

		public void OnDrop (PointerEventData eventData)
		{
			ExecuteEvents.ExecuteHierarchy<IHasChanged> (gameObject, null, (x,y) => x.onHasChanged ());
		}

		#endregion
	}



}
