/*
 * Tests three popups: the privacy confirmation, with its checkbox, links, agree and decline
 * buttons and the flag that keeps it from showing again; the error message box; and the planet
 * progress popup, whose tunnel, depth label and best-depth marker follow the current layer. Boot
 * is called without accepting privacy wherever the confirmation itself is being tested.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PopupTests
{
    [Fact]
    public void ThePrivacyConfirmationIsAgreedOnceOrDeclined()
    {
        int closed = 0;
        PopupPrivacyConfirmation.PopupClosed handler = () => closed++;
        // The static close event is detached in the finally block, so a failed assert cannot leave
        // the counter attached for later tests.
        PopupPrivacyConfirmation.OnPopupClosed += handler;
        try
        {
            Game.Boot(1080, 1920, null, false);
            PopupPrivacyConfirmation popup = Game.Find<PopupPrivacyConfirmation>();
            // Yes stays disabled, and clicking it does nothing, until the accept checkbox has been
            // ticked; ticking it again disables yes once more.
            Assert.True(popup.yesUpDownDisabledButton.disabled);
            Assert.Equal(L.Get("PrivacyConfirmationAgreeBeforeCheckboxChecked"), popup.agreeButtonLabel.text);
            popup.yesButton.SimulateClick();
            Assert.Equal(0, closed);
            popup.acceptButton.SimulateClick();
            Assert.False(popup.yesUpDownDisabledButton.disabled);
            Assert.Equal(L.Get("PrivacyConfirmationAgreeAfterCheckboxChecked"), popup.agreeButtonLabel.text);
            popup.acceptButton.SimulateClick();
            Assert.True(popup.yesUpDownDisabledButton.disabled);
            popup.termsOfUseButton.SimulateClick();
            popup.privacyPolicyButton.SimulateClick();
            // The two links open their URLs in the order they were clicked.
            Assert.Equal(new[] { Constants.URL_EULA, Constants.URL_PRIVACY_POLICY }, Application.openedUrls);

            popup.acceptButton.SimulateClick();
            popup.yesButton.SimulateClick();
            Assert.Equal(1, closed);
            Assert.Null(Game.Find<PopupPrivacyConfirmation>());
            Assert.True(Game.data.FlagIsSet(FlagType.PRIVACY_POLICY_ACCEPTED));
            // Agreeing sets the saved flag and passes a GDPR consent of true to the ads metadata.
            Assert.Contains(Advertisement.metaData, m => m.category == "gdpr" && "true".Equals(m.values["consent"]));
            // A restart on the same data folder finds the saved flag, so the confirmation does not
            // show again.
            Game.Restart(false);
            Assert.Null(Game.Find<PopupPrivacyConfirmation>());

            // A fresh data folder brings the confirmation back; declining also closes it, but the
            // flag stays unset.
            Game.Boot(1080, 1920, null, false);
            Game.Find<PopupPrivacyConfirmation>().noButton.SimulateClick();
            Assert.Equal(2, closed);
            Assert.Null(Game.Find<PopupPrivacyConfirmation>());
            Assert.False(Game.data.FlagIsSet(FlagType.PRIVACY_POLICY_ACCEPTED));
        }
        finally
        {
            PopupPrivacyConfirmation.OnPopupClosed -= handler;
        }
    }

    [Fact]
    public void AnErrorMessageShowsUntilOkay()
    {
        Game.Boot();
        ErrorHandler.ShowErrorMessageBox("Something broke", false);
        PopupMessageOneButton popup = Game.Find<PopupMessageOneButton>();
        Assert.Equal(L.Get("ErrorHeading"), popup.headingLabel.text);
        Assert.Equal("Something broke", popup.messageLabel.text);
        popup.okayButton.SimulateClick();
        Assert.Null(Game.Find<PopupMessageOneButton>());
    }

    [Fact]
    public void PlanetProgressFollowsTheDepthAndThePlayersBest()
    {
        Game.Boot();
        Game.game.gameHud.planetProgressButton.SimulateClick();
        PopupPlanetProgress popup = Game.Find<PopupPlanetProgress>();
        Assert.Equal(Game.data.activePlanetDef.planetName + " Progress", popup.headingLabel.text);
        Assert.Equal(new Vector2(1f, 1f), popup.tunnelOverlaySprite.clipTopRight);
        // At layer 0 the tunnel overlay is not clipped at all, and the depth label reads 0 m.
        Assert.Equal("Depth: 0 m", popup.progressIndicatorLabel.text);
        Assert.False(popup.playerBestLabel.gameObject.activeSelf);
        float top = popup.progressIndicator.transform.localPosition.y;

        // Layer 25 gives a depth of 250 m, 10 m per layer, and a clip of 0.75, a quarter of the
        // way down. The popup updates within 61 frames and the indicator moves lower.
        Game.data.curLayerId = 25;
        Game.Frames(61);
        Assert.Equal(0.75f, popup.tunnelOverlaySprite.clipTopRight.y, 4);
        Assert.Equal("Depth: 250 m", popup.progressIndicatorLabel.text);
        float quarter = popup.progressIndicator.transform.localPosition.y;
        Assert.True(quarter < top);
        Host.QueueKeyDown(KeyCode.Escape);
        Game.Frames(1);
        Assert.Null(Game.Find<PopupPlanetProgress>());

        // After a prestige the best depth is marked, below the current one while it is deeper.
        Game.data.PrestigeReset(0d);
        // Sets a best depth of halfway after the prestige reset, so the marker for the player's
        // best is shown.
        Game.data.activePlanetData.furthestPercentComplete = 50f;
        Game.data.curLayerId = 10;
        Game.game.gameHud.planetProgressButton.SimulateClick();
        popup = Game.Find<PopupPlanetProgress>();
        Assert.True(popup.playerBestLabel.gameObject.activeSelf);
        Assert.Equal("Depth: 100 m", popup.progressIndicatorLabel.text);
        float best = popup.playerBestLabel.transform.localPosition.y;
        Game.data.curLayerId = 60;
        Game.Frames(61);
        // Moving to layer 60, deeper than the best so far, moves the best marker further down.
        Assert.True(popup.playerBestLabel.transform.localPosition.y < best);
    }
}
