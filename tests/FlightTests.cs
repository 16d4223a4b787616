using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
	[Fact]
	public void ThrottleTurnsAndFuelBurnFasterOutOfRange()
	{
		Fly();
		float speed = plane.speed;
		Run("motor 1", "frames 60");
		Assert.True(plane.throtle > 25 && plane.speed > speed);
		Run("press TurnLeft", "frames 30");
		Assert.True(plane.transform.forward.x < -0.1f);
		Run("release TurnLeft");

		float fuel = plane.fuel;
		Run("frames 30");
		float burnInRange = fuel - plane.fuel;
		GameManager.instance.GetComponent<MaxRangeBlocker>().maxRange = 0;
		fuel = plane.fuel;
		Run("frames 30");
		Assert.True(fuel - plane.fuel > 3 * burnInRange);
		Run("frames 300");
		Assert.True(plane.fuel < 0.2f && gui.progressBar.activeSelf);
		Run("frames 60");
		Assert.True(gui.panelContinue.activeSelf);
	}

	[Fact]
	public void CheckpointsOnlyInOrderThenThroughTheGateWins()
	{
		Fly();
		Run("trigger ParkingArea", "trigger Checkpoint 2");
		Assert.False(game.gameEnded);
		Assert.True(Engine.Find("Checkpoint 2").activeSelf);
		Run("trigger Checkpoint 1", "trigger Checkpoint 2", "trigger Checkpoint 3", "trigger ParkingArea");
		Assert.True(game.gameEnded && game.win);
		Assert.True(gui.panelSummary.activeSelf);
	}

	[Fact]
	public void ColliderAreaFillsTheParkingBarAndWinsWhenStopped()
	{
		parking.parkingAreaType = ParkingArea.ParkingAreaTypes.collider;
		plane.minParkingSpeed = 1000;
		Fly();
		Run("trigger Checkpoint 1", "trigger Checkpoint 2", "trigger Checkpoint 3", "trigger ParkingArea", "frames 45");
		Assert.InRange(gui.progressBarValue.fillAmount, 0.3f, 0.7f);
		Assert.Contains("Parking: ", Show());
		Run("frames 60");
		Assert.True(game.gameEnded && game.win);
	}

	[Fact]
	public void CrashThenContinueRespawnsBehindTheLastCheckpointWithAFullTank()
	{
		game.selectedMode = GameManager.GameModes.baby;
		Fly();
		Run("trigger Checkpoint 1", "trigger Checkpoint 2", "frames 30", "collide Obstacle");
		Assert.False(plane.gameObject.activeSelf);
		Assert.True(gui.panelContinue.activeSelf && plane.engineSound.mute);
		Run("click UseContinue");
		Assert.True(plane.gameObject.activeSelf && gui.panelGame.activeSelf);
		Assert.Equal(new Vector3(0, 100, 550), plane.transform.position);
		Assert.True(Engine.Find("Checkpoint 2").activeSelf && !plane.engineSound.mute);
		Assert.Equal(1, plane.fuel);
		Assert.False(parking.TryToCheckPoint(Engine.Find("Checkpoint 3").transform));
	}

	[Fact]
	public void BackOneCheckpointNeverGoesBelowTheFirst()
	{
		Fly();
		parking.BackOneCheckpoint();
		parking.BackOneCheckpoint();
		Assert.Equal("Checkpoint 1", parking.CurrentCheckpoint().name);
		Assert.True(parking.TryToCheckPoint(parking.CurrentCheckpoint()));
	}

	[Fact]
	public void LeverFollowsThePlaneAfterARespawnAndSteeringReturnsToZero()
	{
		Fly();
		Run("motor -1", "press TurnRight", "frames 30", "release TurnRight", "frames 90");
		Assert.Equal(0, TouchSteering.instance.headingPointOffset.x);
		Assert.False(TouchSteering.instance.steering);
		game.ResumeFromContinue();
		Assert.Equal(plane.maxThrotle, plane.throtle);
		Assert.Equal(1, TouchSteering.instance.motorValue);
	}
}
