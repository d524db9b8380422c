using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class WallTests : AppRun
    {
        static BeleuchtungswandManager Wand => Object.FindObjectOfType<BeleuchtungswandManager>();
        static K1L2Manager Trainer => Object.FindObjectOfType<K1L2Manager>();
        static bool Leuchtet(string lampe) => Wand.verbraucherSOimStromkreiss.Any(e => e.nameElement == lampe);

        // The lighting wall from the main screen.
        void Oeffnen()
        {
            Start("LoadDontDestroyObjects");
            Debug.output = new System.IO.StreamWriter("/tmp/wall.log") { AutoFlush = true };
            Run("wait 0.5");
            SceneManager.LoadScene("beleuchtungswand");
            Run("wait 1");
        }

        void Kabel(params string[] kabel)
        {
            foreach (var k in kabel)
                foreach (var id in k.Split('-')) Run("tap Stecker " + id);
        }

        // Battery plus → fuse F2 → brake switch → brake lamp left → ground strip → battery minus.
        static readonly string[] Bremslicht = { "75-176", "175-110", "111-324", "325-81", "83-78" };

        [Fact]
        public void ARightCircuitLightsItsLampAndBreakingItPutsItOut()
        {
            Oeffnen();
            Kabel(Bremslicht);
            Assert.Equal("75-176:0;175-110:0;111-324:0;325-81:0;83-78:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.True(Leuchtet("Bremslicht links"));
            Assert.False(Leuchtet("Bremslicht rechts"));
        }
    }
}
