/*
 * Checks the premium purchase flow inside the engine. It drives the Menu scene with scripted taps
 * and waits, calls the Google billing callbacks directly, and then reads panel positions, shown
 * texts, PlayerPrefs and Settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static InProcess;

/// <summary>
/// xUnit never runs tests of one collection in parallel, so these tests never touch the engine's
/// scenes at the same time.
/// </summary>
[Collection("engine")]
public class PremiumTests
{
	static float Y(string name)
	{
		return GameObject.Find(name).transform.position.y;
	}

	[Fact]
	public void PremiumPanelPriceUnpaidAndSucceededPurchases()
	{
		Load("Menu");
		Run("wait 0.2", "tap Tag_BotonOptions", "wait 1", "tap Tag_BotonPremium", "wait 1");
		// The tests treat a panel as shown at y 0 and expect y 4000 once it is closed.
		Assert.Equal(0f, Y("cartelPremium"));
		Assert.Equal("---", Shown("txtPrecioPremium"));
		Assert.Contains("nothing was paid", Run("tap Tag_BotonComprar", "wait 1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Premium"));
		Assert.False(Settings.premiumOn);
		// Acts as the store reporting a paid purchase, then waits a second so the confirmation
		// panel can appear; both outputs are joined for the check.
		string seen = Run(() => GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = "11premium" })) + Run("wait 1");
		Assert.Contains("banner removed", seen);
		Assert.Equal(1, PlayerPrefs.GetInt("Premium"));
		Assert.Equal("YOU NOW HAVE THE\nPREMIUM VERSION", Shown("txtMensajeCompraFinalizada"));
		Assert.Equal(0f, Y("cartelCompraFinalizada"));
		Run("tap Tag_BotonCerrarCompraFinalizada", "wait 1");
		Assert.Equal(4000f, Y("cartelCompraFinalizada"));
	}

	[Fact]
	public void OwnedPurchaseInTheInventoryMakesThePlayerPremiumAndCancelCloses()
	{
		Load("Menu");
		Run("wait 0.2");
		// premiumOn is static, so it is cleared first; otherwise a value left by another test
		// could satisfy the next assertion.
		Settings.premiumOn = false;
		var owned = new List<GooglePurchase> { new GooglePurchase { productId = "11premium" } };
		var skus = new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "11premium", price = "1.99" } };
		Assert.Contains("banner removed", Run(() => GoogleIABManager.queryInventorySucceeded(owned, skus)));
		Assert.True(Settings.premiumOn);
		Run("tap Tag_BotonOptions", "wait 1", "tap Tag_BotonPremium", "wait 1");
		Assert.Equal("1.99", Shown("txtPrecioPremium"));
		Run("tap Tag_BotonCancelarCompra", "wait 1");
		Assert.Equal(4000f, Y("cartelPremium"));
		Assert.Equal(4000f, Y("cartel"));
	}
}
