/*
 * Copies speed into the spped field of every listed TexturenBewegen each time this object is
 * enabled.
 */
using UnityEngine;

public class GeschwindigkeitTexturenAendern : MonoBehaviour
{
    public float speed = 0.2f;
    public TexturenBewegen[] texturenBewegens;

    void OnEnable()
    {
        foreach (TexturenBewegen texturenBewegen in texturenBewegens)
        {
            texturenBewegen.spped = this.speed;
        }
        
    }
}
