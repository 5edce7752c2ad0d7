using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A tutorial card that can be dragged; every drop is reported to tutController's
/// TutorialController, which counts it and enables the next card.
/// </summary>
public class DraggableTut : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public GameObject tutController;

    private Transform parentToReturnTo;

    public void OnBeginDrag(PointerEventData eventData) {
        parentToReturnTo = transform.parent;
    }

    public void OnDrag(PointerEventData eventData) {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (eventData.pointerEnter != null) {
            transform.SetParent(eventData.pointerEnter.transform);
        }
        else {
            transform.SetParent(parentToReturnTo);
        }

        TutorialController controller = tutController.GetComponent<TutorialController>();
        controller.dropCard();
        controller.UpdateGame();
    }
}
