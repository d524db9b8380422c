/*
 * Draggable answer piece that follows the pointer, snaps into a placeholder slot it overlaps, and
 * records in its AnswerData whether that slot is its target. Slot ownership is tracked on both
 * sides. Entering a free slot on the QuizDragPlaceholder layer locks it to this piece, and leaving
 * releases it only if this piece holds it. Outline colours show the result afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Transform zielObject;
	public Transform collisionObject;
	Vector2 initPosition;
	public AnswerData answerData;

	public bool locked;

	private Outline outline;

    void Awake()
    {
		answerData = GetComponent<AnswerData>();

        outline = GetComponent<Outline>();
        outline.enabled = false;
    }

    private void Start()
    {
		initPosition = transform.position;
		
		// The position is captured again half a second later, so wherever the piece sits then
		// becomes the place it returns to when dropped outside any slot.
		Invoke("SetStartPosition", 0.5f);

	}

	void SetStartPosition() {
		initPosition = transform.position;
	}

    public void OnBeginDrag(PointerEventData eventData)
	{
		
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = eventData.position;
	}

  public void OnEndDrag(PointerEventData eventData)
	{

		// A drop outside every slot leaves collisionObject null here, so it counts as correct only
		// when zielObject is also null.
		if (this.collisionObject == this.zielObject)
		{
			answerData.richtigeAntwort = true;
		}
		else
        {
			answerData.richtigeAntwort = false;
		}

		// Assigning a Vector2 sets z to 0, both when snapping to the slot's x and y and when
		// returning to the start position.
		if (this.collisionObject != null) {
			transform.position = new Vector2(collisionObject.position.x, collisionObject.position.y);
		} else
        {
			transform.position = new Vector2(initPosition.x, initPosition.y);
		}
        
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		DragAndDropPlaceholder placeholder = other.GetComponent<DragAndDropPlaceholder>();
		{
			if (other.gameObject.layer == LayerMask.NameToLayer("QuizDragPlaceholder") && !placeholder.locked) {

				collisionObject = other.transform;
				placeholder.locked = true;
				placeholder.placedGameObject = this.gameObject;
				locked = true;
            }
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		// This is cleared only on leaving the claimed slot. The slot is only released if this piece holds
		// it.
		if (other.transform == collisionObject) collisionObject = null;
		DragAndDropPlaceholder placeholder = other.GetComponent<DragAndDropPlaceholder>();
		{
			if (placeholder != null) {
				if (placeholder.locked && placeholder.placedGameObject == this.gameObject) {

					placeholder.locked = false;
					placeholder.placedGameObject = null;
					locked = false;
				}
			}
		}
	}

	//Färbe Quiz richtig wenn Aufgabe richtig beantwortet wurde
	public void Correct() {
        outline.OutlineColor = Color.green;
        outline.enabled = true;
    }

    //Färbe Quiz falsch wenn Aufgabe falsch beantwortet wurde
    public void Wrong() {
        outline.OutlineColor = Color.red;
        outline.enabled = true;
    }
}
