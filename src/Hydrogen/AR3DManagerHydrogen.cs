using UnityEngine;

namespace Hydrogen
{
    /// <summary>
    /// The AR/3D switch of the hydrogen lesson: AR3DManager, and whether the AR object already stands
    /// on a found plane (set where it is placed; while false in AR, the lesson shows only the technology).
    /// </summary>
    public class AR3DManagerHydrogen : AR3DManager
    {
        public bool arAufEbene;
    }
}
