/*
 * Checks the menu scene from Scenes.MenuScene against a local PromoServer: the more-games link,
 * the promo image with its click tracking, and the popup queue. Clicks are sent as "OnClick"
 * messages, and their effect is read from PlayerLoop.OpenedUrls.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	readonly PromoServer server = new PromoServer();

	/// <summary>
	/// The base Dispose unloads the scene and deletes the database first; the server is disposed
	/// after that.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		server.Dispose();
	}

	UITexture Promo(Scenes.Menu m) { return m.promo.GetComponent<UITexture>(); }

	[Fact]
	public void MoreGamesOpensThePublishersPageForThisPlatformAndApp()
	{
		Scenes.Menu m = Scenes.MenuScene(server);
		PlayerLoop.Step(1);
		m.moreGames.SendMessage("OnClick");
		Assert.Equal(new[] { "http://publisher.example/more_games.php?platform=" + Application.platform + "&appIdFrom=racinggame" }, PlayerLoop.OpenedUrls);
	}

	[Fact]
	public void PromoImageIsShownAndAClickIsTrackedAndOpensTheLink()
	{
		Scenes.Menu m = Scenes.MenuScene(server);
		PlayerLoop.Step(1);
		m.promo.SendMessage("OnClick");
		Assert.Null(Promo(m).mainTexture);
		// The image comes from a real HTTP request, so the first click finds no texture and opens
		// nothing; RunUntil keeps stepping frames until the texture arrives.
		Assert.True(PlayerLoop.RunUntil(() => Promo(m).mainTexture != null, 10));
		Assert.NotEmpty(((Texture2D)Promo(m).mainTexture).bytes);
		Assert.Empty(PlayerLoop.OpenedUrls);
		m.promo.SendMessage("OnClick");
		Assert.Equal(new[] { server.BaseUrl + "game.html" }, PlayerLoop.OpenedUrls);
		Assert.True(PlayerLoop.RunUntil(() => server.Clicks == 1, 10));
	}

	[Fact]
	public void PromoAnswerThatIsNotTwoPartsLeavesTheClickDoingNothing()
	{
		// An answer that does not split into two parts leaves the promo without an image, a link
		// or a tracked click.
		server.Answer = "only-one-part";
		Scenes.Menu m = Scenes.MenuScene(server);
		PlayerLoop.RunUntil(() => false, 1);
		m.promo.SendMessage("OnClick");
		Assert.Null(Promo(m).mainTexture);
		Assert.Empty(PlayerLoop.OpenedUrls);
		Assert.Equal(0, server.Clicks);
	}

	[Fact]
	public void PopupQueuedBeforeTheSceneIsShownOnce()
	{
		// A popup queued before the scene exists appears on its first frame, and the next menu
		// scene does not show it again.
		MessagePopupController.queuePopup("Welcome back", "Your bonus is waiting.");
		Scenes.Menu m = Scenes.MenuScene(server);
		Assert.False(m.popup.activeSelf);
		PlayerLoop.Step(1);
		Assert.True(m.popup.activeSelf);
		Assert.Equal("Your bonus is waiting.", m.popupMessage.text);

		m = Scenes.MenuScene(server);
		PlayerLoop.Step(1);
		Assert.False(m.popup.activeSelf);
	}
}
