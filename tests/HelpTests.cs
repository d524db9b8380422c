/*
 * Drives the help features of a lesson through scripted UI steps and checks what each one shows.
 * The features covered are the help panel's tabs and video headings, video playback and the
 * watched tick, the feedback mail link, the help-request popup, and pinning the info-box video.
 * Each test starts from the LoadDontDestroyObjects scene and acts only through Run commands. The
 * static properties search the scene again on every read, so they reflect whatever exists after
 * the latest Run.
 */
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    public class HelpTests : AppRun
    {
        /// <summary>
        /// Looked up on every access instead of stored, so each read finds the manager present
        /// after the scenes changed in the last steps.
        /// </summary>
        static HilfeVideoPopupManager Help => Object.FindObjectOfType<HilfeVideoPopupManager>();
        static VideoPlayer Player => Help.videoPlayer;
        /// <summary>
        /// Keeps only entries of the help layer that begin with the Ueberschrift: prefix, which are
        /// the video headings of the tab now shown. The prefix stays in each string, so the
        /// expected arrays spell it out too.
        /// </summary>
        static string[] Titles => Host.Texts("HilfeLayerAllgemein").Where(t => t.StartsWith("Ueberschrift:")).ToArray();

        /// <summary>
        /// The help button is clicked after AufklappenButton. Every test calls this straight after
        /// Start, behind a half-second wait.
        /// </summary>
        void OpenHelp() => Run("wait 0.5", "click AufklappenButton", "click HilfeButton");

        [Fact]
        public void TheHelpButtonOpensTheTabOfTheCurrentSceneAndATabListsItsVideos()
        {
            Start("LoadDontDestroyObjects");
            OpenHelp();
            // Before any tab is chosen, the panel shows the tab of the starting scene, which lists
            // a single video here.
            Assert.Equal(new[] { "Ueberschrift: Reading circuit diagrams" }, Titles);
            Run("click AllgemeinButton");
            Assert.Equal(new[] { "Ueberschrift: Finding your way", "Ueberschrift: Points and badges" }, Titles);

            Run("click SchliessenHilfeButton");
            // After the purchase the navigation opens the chassis introduction, and the help
            // button then shows that scene's tab instead of the circuit one.
            BuySubscription();
            Run("click Navigation", "click Chassis introduction", "wait 0.5", "click HilfeButton");
            Assert.Equal(new[] { "Ueberschrift: The chassis simulator" }, Titles);
        }

        [Fact]
        public void PlayingAVideoMarksItWatchedAndTheTickShowsOnReopening()
        {
            Start("LoadDontDestroyObjects");
            OpenHelp();
            // Checked before any video is played, so the later Contains shows the tick appears
            // only after watching.
            Assert.DoesNotContain("HackenGruen: ✓", Host.Texts("HilfeLayerAllgemein"));
            Run("click Reading circuit diagrams", "wait 2");
            Assert.True(Player.isPlaying);
            Assert.Equal("hilfe_schaltplan", Player.clip.name);
            // Reaching frame 59 or later after two seconds shows the frames really advanced, not
            // only that isPlaying was set.
            Assert.True(Player.frame >= 59);
            // The clip's id now has a result entry, so the watch is recorded before the panel is
            // reopened.
            Assert.NotNull(Main.ResultSuchenByIndividualTypeId("hilfe_schaltplan"));

            Run("click SchliessenVideoButton", "click SchliessenHilfeButton", "click HilfeButton");
            Assert.Contains("HackenGruen: ✓", Host.Texts("HilfeLayerAllgemein"));
        }

        [Fact]
        public void ClosingThePlayerStopsTheVideoAndPausePlaysOncePerClickAfterReopening()
        {
            Start("LoadDontDestroyObjects");
            OpenHelp();
            // Closes and reopens the panel before starting the video, because the pause behaviour
            // is checked after a reopen. Each of the two clicks that follow must toggle exactly
            // once: first to paused, then back to playing.
            Run("click SchliessenHilfeButton", "click HilfeButton", "click Reading circuit diagrams", "wait 1");
            Run("click VideoPlayerButton");
            Assert.True(Player.isPaused);
            Run("click VideoPlayerButton");
            Assert.True(Player.isPlaying);

            // Closing has to stop playback, rewind to frame 0 and hide the player's content, all
            // three checked below.
            Run("click SchliessenVideoButton", "wait 1");
            Assert.False(Player.isPlaying);
            Assert.Equal(0, Player.frame);
            Assert.False(Host.Shown(View<VisualElement>("VideoPlayerContent")));
        }

        [Fact]
        public void TheFeedbackLinkOpensItsMailAddress()
        {
            Start("LoadDontDestroyObjects");
            OpenHelp();
            var log = new StringWriter();
            // Debug output goes to a StringWriter, so the OpenURL line that the mail button logs
            // can be read back.
            Debug.output = log;
            Run("click FeedbackButton", "click EmailSendenButton");
            // Only the start of the logged URL is compared: scheme, address and encoded subject.
            // Everything after body= is left free.
            Assert.StartsWith("OpenURL mailto:feedback@velrenia.example?subject=Feedback%20KFZ%20Mechatronik%20-%20App&body=", log.ToString());
        }

        [Fact]
        public void TheHelpRequestPopupShowsThePlaceAndTheConfirmation()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5", "click HilfeAnfrageButton");
            // The popup names the place the learner is at, which is Introduction right after
            // start.
            Assert.Contains("textMarkerPosition: Introduction", Host.Texts("PopupHilfeSchueler"));
            Run("click imageRueckmeldungRot");
            // Tapping the red feedback image sets the popup's priority to 1.
            Assert.Equal(1, Host.Show("PopupHilfeSchueler.priority"));
            Run("type textHelpInputField Die Lampe leuchtet nicht", "click erledigtButton");
            // After sending, the popup's texts shrink to the single confirmation line.
            Assert.Equal(new[] { "TextGesendet: Deine Anfrage wurde gesendet." }, Host.Texts("PopupHilfeSchueler"));
        }

        [Fact]
        public void TheInfoBoxVideoPinsToTheScreenAndBack()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            // The canvas is fetched once, before pinning, because the pin switches that canvas's
            // renderMode.
            var canvas = Object.FindObjectOfType<PinVideoFunction>().GetComponentInParent<Canvas>();
            Assert.True(Host.Show("IH8VideoPlayer.videoPlayer.isPlaying") is true);
            // The first tap moves the canvas to a screen overlay and turns the line renderer off.
            // The second tap restores world space and the lines.
            Run("click imagePin");
            Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
            Assert.False(Object.FindObjectOfType<MultiLineRenderer>().lineRendererAktiv);
            Run("click imagePin");
            Assert.Equal(RenderMode.WorldSpace, canvas.renderMode);
            Assert.True(Object.FindObjectOfType<MultiLineRenderer>().lineRendererAktiv);
        }
    }
}
