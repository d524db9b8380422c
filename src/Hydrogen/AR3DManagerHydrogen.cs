using UnityEngine;

namespace Hydrogen
{
    /// <summary>
    /// The AR/3D switch of the hydrogen lesson: AR3DManager, and whether the AR object stands on a found plane
    /// (placed there by a tap, which PlaceObjectOnPlane records in playerData); while false in AR, as on a tracked
    /// real car, the lesson shows only the technology.
    /// </summary>
    public class AR3DManagerHydrogen : AR3DManager
    {
        public bool arAufEbene => playerData.arObjektGesetzt;
    }
}
