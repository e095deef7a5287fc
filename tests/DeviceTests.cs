/*
 * Runs device helper objects in one pass. It covers the quality level chosen from screen width,
 * the locale and plugin labels, and the free-memory and rate-dialog testers. It also covers XML
 * loading, a snow globe that emits while shaken, a drag that pushes a ball, and where the finger
 * marker lands.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : GameTest
{
	// Job 23: device helpers
	[Fact]
	public void Job23_DeviceHelpersAndPluginTesters()
	{
		Assert.Equal(1, QualitySettings.currentLevel);
		// With a 1280-pixel screen, a new Quality object raises the level from 1 to 2; the width
		// goes back to 1024 afterwards so later steps run at the default.
		UnityEngine.Screen.width = 1280;
		Object.Instantiate(Obj("Quality"));
		Assert.Equal(2, QualitySettings.currentLevel);
		UnityEngine.Screen.width = 1024;

		Assert.Equal("locale: en", Obj("LocaleTester").guiText.text);
		Assert.Equal("42", Obj("TestPluginTester").guiText.text);
		GameObject memory = Obj("Device").transform.FindChild("FreeMemoryTester").gameObject;
		// The memory tester starts inactive and reports only once it is enabled and a frame has
		// run.
		Assert.False(memory.active);
		memory.active = true;
		Wait(0.1f);
		Assert.Equal("free memory: unknown", memory.guiText.text);
		Obj("RateMyAppTester").SendMessage("OnRateMyAppButtonResult", "rate");
		Assert.Equal("button choice: rate", Obj("RateMyAppTester").guiText.text);
		Assert.Contains("OpenURL: http://itunes.apple.com/", log.ToString());
		// Paths step through element name and index, ending in @attribute or _text; a file that
		// does not exist yields null.
		XMLNode xml = Obj("XmlReader").GetComponent<XMLFileReader>().GetXMLFromFile("xml/loca_en");
		Assert.Equal("BTN_PLAY", xml.GetValue("loca>0>namespace>0>string>0>@key"));
		Assert.Equal("Play", xml.GetValue("loca>0>namespace>0>string>0>_text"));
		Assert.Null(Obj("XmlReader").GetComponent<XMLFileReader>().GetXMLFromFile("xml/none"));

		ParticleSystem snow = Obj("Snowglobe").GetComponent<ParticleSystem>();
		Wait(0.5f);
		Assert.False(snow.enableEmission);
		// Alternating x acceleration between 0 and 1 over six frames counts as shaking and turns
		// emission on at rate 50; after 4 seconds it is off again.
		for (int i = 0; i < 6; i++)
		{
			Input.acceleration = new Vector3(i % 2, 0, 0);
			Engine.RunFrame();
		}
		Assert.True(snow.enableEmission);
		Assert.Equal(50f, snow.emissionRate);
		Wait(4);
		Assert.False(snow.enableEmission);

		NewGame();
		Vector3 ball = Obj("ForceBall").transform.position;
		Drag("ForceBall", "Bin");
		Wait(1);
		Assert.Equal(Obj("Bin").transform.position.x, Obj("ForceTarget").transform.position.x, 3);
		Assert.True(Obj("ForceBall").transform.position.x > ball.x + 0.5f);
		Tap("ForceBall"); // no drag ends this touch, so the ball keeps the focus
		Object.Destroy(Obj("ForceBall"));
		Wait(0.1f);
		// Once the ball that held the focus is destroyed, the focus manager reports no holder.
		Assert.True(FocusManager.IsFocusEmpty());
		Tap("BoxCat");
		Vector3 marker = Obj("FingerMarker").transform.position;
		Assert.Equal(new Vector2(-3.5f, 2f), new Vector2(marker.x, marker.z));
	}
}
