/*
 * Lets a card be dragged between slots with a single active drag at a time, shared through the
 * static selected and Dragging fields. OnBeginDrag lifts the card under Manager.MovingCardParent,
 * enlarges it and stops it from blocking raycasts. OnDrag moves it and highlights the empty slot
 * below it. OnEndDrag probes below the card with rayCast and either drops it into a slot, swaps it
 * with the card already there, or sends it back to its starting slot through ItemSlot.moveToZero.
 * IHasChanged listeners up the hierarchy are notified when a drag starts and when it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace chanceCalc
{
	[RequireComponent (typeof(CanvasGroup))]
	public class ItemDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
	{
		public static GameObject selected = null;
		public static bool Dragging = false;
		public Vector3 StartPos;
		public Transform StartParent;
		/// <summary>
		/// Size applied to sizeDelta while dragging; ResetSize applies the same value again.
		/// </summary>
		Vector2 DragSize = new Vector2 (106f, 164f) * 1.3f;
		Vector2 mouseOffSet = new Vector2 (0, -.4f);
		/// <summary>
		/// The raycastPositions are given in this reference resolution and are rescaled to the real
		/// screen in Start.
		/// </summary>
		readonly Vector2 refrence = new Vector2 (320, 480);
		[SerializeField]
		Vector2[] raycastPositions = new Vector2[1];
		/// <summary>
		/// Captured once in Start as the card's first parent, so it does not follow the card into
		/// later slots.
		/// </summary>
		Transform _startSlot;
		public Transform StartSlot {
			get {
				return _startSlot;
			}
		}
		Transform LastEntered;
		void Start() {
			t = GetComponent<RectTransform> ();
			// Converts the offset to pixels; at 100 dpi it becomes (0, -40), and subtracting it
			// places the card 40 pixels above the pointer.
			mouseOffSet *= Screen.dpi;
			_startSlot = transform.parent;
			for (int i = 0; i < raycastPositions.Length; i++) {
				// Example: an x of 32 on a 640-pixel-wide screen becomes 32 / 320 * 640 = 64.
				raycastPositions [i] = new Vector2 (raycastPositions[i].x / refrence.x * Screen.width, raycastPositions [i].y / refrence.y * Screen.height);
			}
		}

		RectTransform t;


		#region IBeginDragHandler implementation

		public void OnBeginDrag (PointerEventData eventData)
		{
			// Only one card may be dragged at a time; a second pointer starting a drag is ignored
			// here and again in OnDrag and OnEndDrag via selected.
			if (Dragging)
				return;
			Dragging = true;
			ExecuteEvents.ExecuteHierarchy<IHasChanged> (gameObject, null, (x,y) => x.onHasChanged ());
			selected = gameObject;
			StartPos = transform.position;
			StartParent = transform.parent;
			transform.SetParent (Manager.MovingCardParent);
			// Lets raycasts pass through the dragged card so the slots and cards beneath it can be
			// hit.
			GetComponent<CanvasGroup> ().blocksRaycasts = false;
			Manager.instance.ToggleAntiStack (true);
			transform.position = eventData.position - mouseOffSet;
			t.sizeDelta = DragSize;
		}

		#endregion

		#region IDragHandler implementation

		public void OnDrag (PointerEventData eventData)
		{
			if (gameObject != selected)
				return;
			transform.position = eventData.position - mouseOffSet;
			GameObject obj = rayCast ();
			// The previous highlight is reset every frame before the slot under the card, if any,
			// is enlarged again.
			if (LastEntered != null)
				LastEntered.gameObject.SendMessage ("changeSize", Vector3.one, SendMessageOptions.DontRequireReceiver);
			if (obj && obj.tag == "slot") {
				LastEntered = obj.transform;
				// Only an empty slot is enlarged, here to 1.15 times its size.
				if (LastEntered.childCount == 0)
					LastEntered.gameObject.SendMessage ("changeSize", Vector3.one * 1.15f, SendMessageOptions.DontRequireReceiver);
			}
		}

		#endregion

		#region IEndDragHandler implementation

		public void OnEndDrag (PointerEventData eventData)
		{
			if (gameObject != selected)
				return;
			// Probes before the drag state is cleared and before blocksRaycasts is turned back on.
			GameObject obj = rayCast ();
			Dragging = false;
			selected = null;
			transform.localScale = Vector3.one;
			GetComponent<Image> ().enabled = false;
			GetComponent<CanvasGroup> ().blocksRaycasts = true;
			Manager.instance.ToggleAntiStack (false);
			if (LastEntered != null)
				LastEntered.gameObject.SendMessage ("changeSize", Vector3.one, SendMessageOptions.DontRequireReceiver);
			if (obj) {
				if (obj.tag != "slot" && obj.tag != "card" && obj.transform.parent.tag == "card")
					obj = obj.transform.parent.gameObject;
				// Anything that is neither a slot nor a card sends the start slot's original item
				// back into it.
				if (obj.tag != "slot" && obj.tag != "card") {
					_startSlot.gameObject.GetComponent<ItemSlot> ().grid.enabled = false;
					_startSlot.GetComponent<ItemSlot>().moveToZero(true);
				} else if (obj.tag == "card" && obj.transform.parent.gameObject.tag == "slot") {
					transform.SetParent (obj.transform.parent);
					obj.GetComponent<ItemDrag> ()._startSlot.GetComponent<ItemSlot> ().grid.enabled = false;
					obj.GetComponent<ItemDrag> ()._startSlot.GetComponent<ItemSlot> ().moveToZero (true, true);
					ExecuteEvents.ExecuteHierarchy<IHasChanged> (obj.transform.parent.gameObject, null, (x,y) => x.onHasChanged ());
				} else if (obj.tag == "slot") {
					// An occupied slot is handled the same way: its current card is snapped back
					// to its start slot before this card is placed.
					if (obj.transform.childCount > 0) {
						GameObject objOver = obj.transform.GetChild (0).gameObject;
						if (objOver != gameObject) {
							transform.SetParent (objOver.transform.parent);
							objOver.GetComponent<ItemDrag> ()._startSlot.GetComponent<ItemSlot> ().grid.enabled = false;
							objOver.GetComponent<ItemDrag> ()._startSlot.GetComponent<ItemSlot> ().moveToZero (true, true);
						}
					}
					t.SetParent (obj.transform);
				} else {
					_startSlot.gameObject.GetComponent<ItemSlot> ().grid.enabled = false;
					_startSlot.GetComponent<ItemSlot>().moveToZero(true);
				}
			} else {
				_startSlot.gameObject.GetComponent<ItemSlot> ().grid.enabled = false;
				_startSlot.GetComponent<ItemSlot>().moveToZero(true);
			}
			ResetScale ();
			GetComponent<Image> ().enabled = true;
			ExecuteEvents.ExecuteHierarchy<IHasChanged> (gameObject, null, (x,y) => x.onHasChanged ());

		}
	
		#endregion

		public void ResetSize () {
			t.sizeDelta = DragSize;
		}

		public void ResetScale () {
			t.localScale = Vector3.one;
		}

		GameObject rayCast() {
			Vector2 vect = transform.position;
			EventSystem eventSystem = EventSystem.current;
			List<RaycastResult> r = new List<RaycastResult>();
			PointerEventData Pdata = new PointerEventData (eventSystem);
			int len = raycastPositions.Length;
			for(int i = 0; i < len; i++) {
				// Each offset is added to the card position on x and subtracted on y.
				Pdata.position = new Vector2(vect.x + raycastPositions[i].x , vect.y - raycastPositions[i].y);
				eventSystem.RaycastAll(Pdata, r);  
				for(int j = 0; j < r.Count; j++)
				{
					RaycastResult result = r[j];
					GameObject g = result.gameObject;
					// The card's own direct children are skipped, so the card cannot hit itself.
					if (!isChildOf (g)) {
						// Returns the first card or slot found in result order, trying the offsets
						// one after another.
						if (g.tag == "card" || g.tag == "slot") {
							return g;
						}
					}
				}
			}
			return null;

		}


		bool isChildOf(GameObject g) {
			for (int i = 0; i < transform.childCount; i++)
				if (g == transform.GetChild (i).gameObject)
					return true;
			return false;

		}



	}
}
