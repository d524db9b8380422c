using UnityEngine;
using UnityEngine.Animations;


public class ConstraintTestOnFrame : MonoBehaviour
{
    ParentConstraint parentConstraint;

    // Start is called before the first frame update
    void Start()
    {
        // Resolved once at start; stays null when no ParentConstraint is attached.
        parentConstraint = GetComponent<ParentConstraint>();
    }

}
