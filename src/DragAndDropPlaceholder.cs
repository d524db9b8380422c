/*
 * Marks a drop slot as taken and records which object occupies it.
 */
using UnityEngine;

public class DragAndDropPlaceholder : MonoBehaviour
{
	public bool locked;
	public GameObject placedGameObject;
}
