using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExampleTests : SceneTest
{
	/// <summary>
	/// The tap lands at fraction at of the item's width and at its vertical centre. The default 0.5
	/// hits the middle of a button, while a slider takes its value from where along its width the
	/// tap falls.
	/// </summary>
	static void Tap(GUIItem item, float at = 0.5f)
	{
		Engine.Tap(item.rect.x + item.rect.width * at, item.rect.center.y);
	}

	[Fact]
	public void TheExampleSceneVibratesAsAskedAndCancelsOnQuit()
	{
		StringWriter output = new StringWriter();
		Engine.output = output;
		Engine.Reset();
		Engine.LoadScene(() => Scenes.Example());
		// One frame must run first so that guiItems holds the scene's buttons before Single looks
		// them up.
		Engine.Frame();
		Tap(Engine.guiItems.Single(i => i.text == "Standard iPhoneUtils.Vibrate()"));
		Tap(Engine.guiItems.Single(i => i.text == "Native 50 ms vibrate"));
		Tap(Engine.guiItems.Single(i => i.text == "Native 200 ms vibrate"));
		GUIItem[] sliders = Engine.guiItems.Where(i => i.kind == "slider").ToArray();
		// This fraction places the slider tap so that the next button reads 1000 ms, which the
		// following lookup by that exact text relies on.
		Tap(sliders[0], 950.5f / 1950);
		Tap(Engine.guiItems.Single(i => i.text == "Native 1000 ms vibrate"));
		Tap(sliders[1], 4.5f / 11);
		Tap(Engine.guiItems.Single(i => i.text == "Native vibrate pattern loop at:3"));
		Tap(Engine.guiItems.Single(i => i.text == "Native vibration Cancel"));
		Engine.Quit();
		// Only one Cancel button is tapped, so the second cancel line is expected from
		// Engine.Quit.
		Assert.Equal(new[] { "vibrator ready", "vibrate (standard)", "vibrate 50 ms", "vibrate 200 ms", "vibrate 1000 ms",
			"vibrate pattern 20,50,20,50,20,100,25,100,25,100,25,150,50,150,50,150,50,150,20,100,20,150,10 repeat at 3",
			"vibration cancelled", "vibration cancelled" }, output.ToString().Trim().Split('\n'));
	}
}
