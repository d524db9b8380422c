/*
 * Runs the MegaFiers scene and compares each modifier's cached original vertices with the modified
 * mesh. Displace must move vertices only in y, by amounts that follow its map. Scroll adds two
 * bends that curl both ends of the mesh and leave the middle untouched.
 */
using System.Linq;
using MegaFiers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MegaFiersTests : AppRun
    {
        [Fact]
        public void DisplaceLiftsEachVertexAlongItsNormalByTheMap()
        {
            Start("MegaFiers");
            Run("wait 0.1");
            var displace = Object.FindObjectOfType<MegaDisplace>();
            var before = displace.GetComponent<MegaModifyObject>().cachedMesh.vertices;
            var after = displace.GetComponent<MeshFilter>().mesh.vertices;
            // x and z stay equal pairwise, so for this mesh the whole displacement shows up in y.
            Assert.All(before.Zip(after), p => Assert.Equal((p.First.x, p.First.z), (p.Second.x, p.Second.z)));
            Assert.All(after, v => Assert.True(v.y > 0.5f));
            Assert.True(after[2].y > after[0].y);

            // A white map lifts every vertex alike: amount × 1 × (1 + CentVal).
            displace.map.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray());
            // The modifier is re-run after a short wait, so the edited map pixels reach the mesh.
            Run("wait 0.1");
            Assert.All(displace.GetComponent<MeshFilter>().mesh.vertices, v => Assert.Equal(1.5f, v.y, 3));
        }

        [Fact]
        public void ScrollRollsBothEndsWithItsBendsAndLeavesTheMiddleFlat()
        {
            Start("MegaFiers");
            var scroll = Object.FindObjectOfType<MegaScroll>();
            Run("wait 0.1");
            // The scroll sets up two MegaBend components, one for each end.
            Assert.Equal(2, scroll.GetComponents<MegaBend>().Length);
            scroll.pos = 1;
            Run("wait 0.1");
            // Setting pos to 1 shifts the object's local x to exactly 1.
            Assert.Equal(1, scroll.transform.localPosition.x);
            var modify = scroll.GetComponent<MegaModifyObject>();
            var pairs = modify.cachedMesh.vertices.Zip(modify.mesh.vertices).ToArray();
            foreach (var (before, after) in pairs)
            {
                // Vertices inside |x| < 1 form the flat middle and must not move by more than
                // 1e-4.
                if (Mathf.Abs(before.x) < 1) Assert.True((after - before).magnitude < 1e-4f);
                else
                {
                    // Rolled into a roll of about 2 × 4 / 2500° across at the end of the flat part.
                    Assert.InRange(Mathf.Abs(after.x - Mathf.Sign(before.x)), 0, 0.25f);
                    Assert.InRange(after.y, -0.3f, 0.01f);
                }
            }
            // At least one outer vertex has to drop below -0.1, so ends left flat cannot pass the
            // range checks above.
            Assert.Contains(pairs, p => Mathf.Abs(p.First.x) > 1 && p.Second.y < -0.1f);
        }
    }
}
