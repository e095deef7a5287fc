/*
 * Checks CameraControl through taps and direct calls. Flying to a box enables its animal's
 * collider and audio and raises the inventory bar, and flying back turns these off again and
 * writes the save. A shelf in focus moves one unit along z. Other facts cover flight progress,
 * temporary targets, dropping a flight, and that a drag is not taken as a tap.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
	static CameraControl Cam { get { return CameraControl.GetInstance(); } }
	static CameraTarget Target(string name) { return Obj(name).GetComponent<CameraTarget>(); }
	/// <summary>
	/// The asserts below expect −130 in the overview and 0 at a box.
	/// </summary>
	static float Bar { get { return Obj("Inventory").GetComponent<UIElement>().offset.y; } }

	// Job 08: camera
	[Fact]
	public void Job08_TappingABoxOrShelfFliesTheCameraThere()
	{
		NewGame();
		Animal cat = Box("BoxCat").GetAnimal();
		string save = Path.Combine(dataDir, "petworld.sav");
		Assert.Null(player.Locate("SwipeUpButton"));
		Assert.Equal(-130, Bar);
		FlyTo("BoxCat");
		Assert.True(Cam.IsAtTarget(Target("BoxCat")));
		Assert.True(cat.collider.enabled);
		Assert.NotNull(cat.audio);
		Assert.Equal(0, Bar);
		// Nothing is saved while the camera is at a box. The file appears only after flying back.
		Assert.False(File.Exists(save));
		FlyBack();
		Assert.True(Cam.IsAtTarget(Cam.overviewTarget));
		Assert.False(cat.collider.enabled);
		Assert.Null(cat.audio);
		Assert.Equal(-130, Bar);
		Assert.True(File.Exists(save));
		// Deleting the file lets the second flight back show that it saves again.
		File.Delete(save);
		Transform shelf = Obj("ShelfFood").collider.transform;
		float z = shelf.position.z;
		FlyTo("ShelfFood");
		// The shelf's collider moves one unit along z while in focus and returns afterwards.
		Assert.Equal(z + 1, shelf.position.z);
		FlyBack();
		Assert.Equal(z, shelf.position.z);
		Assert.True(File.Exists(save));
	}

	[Fact]
	public void FlightsReportTheirProgressAndTargetsHearArrivalAtOnce()
	{
		NewGame();
		CameraTarget box = Target("BoxCat");
		Collider cat = Box("BoxCat").GetAnimal().collider;
		Tap("BoxCat");
		// One tap leaves the camera mid-flight: the factor lies between the ends and neither
		// target is reached, yet the box already has focus and the cat's collider stays off.
		Assert.InRange(Cam.GetOverviewFactor(), 0.1f, 0.9f);
		Assert.False(Cam.IsAtTarget(box) || Cam.IsAtTarget(Cam.overviewTarget));
		Assert.True(Box("BoxCat").HasCameraFocus());
		Assert.False(cat.enabled);
		// A temporary target stands where the camera is; the box is not reached.
		Vector3 at = Camera.main.transform.position;
		Cam.UseTempTargetNow();
		Assert.True(Cam.IsAtTarget(Cam.currentTarget));
		Assert.Equal(at, Cam.currentTarget.transform.position);
		Assert.Equal(at, Camera.main.transform.position);
		Assert.False(Cam.IsAtTarget(box) || cat.enabled);
		Assert.Equal(0, Cam.GetOverviewFactor());
		Cam.InstantlySetTarget(box);
		Assert.True(Cam.IsAtTarget(box) && cat.enabled);
		Cam.SetTarget(box.gameObject);
		Assert.True(Cam.IsAtTarget(box) && cat.enabled);
		Cam.Overview();
		Wait(0.5f);
		Assert.InRange(Cam.GetOverviewFactor(), 0.1f, 0.9f);
		Assert.False(cat.enabled);
		// Dropping the flight stops the camera where it is.
		at = Camera.main.transform.position;
		Cam.ResetMoveTarget();
		Wait(0.5f);
		Assert.Null(Cam.nextTarget);
		Assert.Equal(at, Camera.main.transform.position);
	}

	[Fact]
	public void ADragIsNoClick()
	{
		NewGame();
		Vector2 p = player.Locate("BoxCat/Door").Value;
		foreach (Vector2 at in new[] { p, p + new Vector2(30, 0), p }) // down, drag away and back
		{
			Input.SetMouse(at, true);
			Wait(0.1f);
		}
		Input.SetMouse(p, false);
		// Releasing the button where it went down still isn't a tap, so the door stays shut and
		// the camera stays on the overview.
		Wait(1.5f);
		Assert.False(Obj("BoxCat").GetComponentInChildren<Door>().GetOpen());
		Assert.True(Cam.IsAtTarget(Cam.overviewTarget));
	}
}
