/*
 * Makes this object follow one of two transforms each frame without reparenting. With kopfAktiv
 * true it copies world position and rotation from fakeParentKopf, otherwise from
 * fakeParentArtikulator. It also copies that target's parent's local scale onto its own parent.
 */
using UnityEngine;

public class FakeParentMotion : MonoBehaviour
{

    [SerializeField] private Transform fakeParentKopf;
    [SerializeField] private Transform fakeParentArtikulator;
    private Vector3 offset;
    public bool artikulatorAktiv = false, kopfAktiv = true;

    private Transform parentObj;
    private Transform parentObjKopf;
    private Transform parentObjArtikulator;

    /// <summary>
    /// Parents are cached once, so reparenting any of these objects later is not picked up.
    /// </summary>
    void Start()
    {
        parentObj = this.transform.parent;
        parentObjKopf = fakeParentKopf.parent;
        parentObjArtikulator = fakeParentArtikulator.parent;
    }

    // Update is called once per frame
    void Update()
    {
        if (kopfAktiv)
        {
            this.gameObject.transform.rotation = fakeParentKopf.transform.rotation;
            this.gameObject.transform.position = fakeParentKopf.transform.position;

            // Scale goes from parent to parent, leaving this object's own local scale untouched.
            parentObj.transform.localScale = parentObjKopf.transform.localScale;
        }
        else
        {
            this.gameObject.transform.rotation = fakeParentArtikulator.transform.rotation;
            this.gameObject.transform.position = fakeParentArtikulator.transform.position;

            parentObj.transform.localScale = parentObjArtikulator.transform.localScale;
        }
    }
}
