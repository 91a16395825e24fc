/*
 * Each test builds a Level, feeds it host input lines and checks named fields of the printed
 * state. Frame counts follow the 0.02 s step, and the finish test clears PlayerPrefs first because
 * best times carry across Levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's statics are shared, so these stay in one class and run one at a time.
public class SkierTests
{
	// Runs a line on the level and gives the named values of the state it prints.
	static string Run(Level level, string line, params string[] names)
	{
		string[] pairs = level.Run(line).Split(' ');
		// Takes the first pair starting with name=, so time skips time3=; an absent name makes
		// First throw, and an empty value leaves a trailing space.
		return string.Join(" ", names.Select(name => pairs.First(pair => pair.StartsWith(name + "=")).Substring(name.Length + 1)));
	}
	
	[Fact]
	public void TimerShowsTwoDecimalsAndStopsAtTheFinish()
	{
		Level level = new Level();
		// Six frames give 0.12; after the finish, three more frames leave it there.
		Assert.Equal("0.12", Run(level, "0 0 -1 0 1 0 6", "time"));
		level.Run("trigger finish");
		Assert.Equal("0.12", Run(level, "0 0 -1 0 1 0 3", "time"));
	}
	
	[Fact]
	public void StartPoseReadsAsNeutral()
	{
		Assert.Equal("0 0", Run(new Level(), "0 0.6 -0.8 0 1 0 2", "motor", "brake"));
	}
	
	[Fact]
	public void ForwardTiltDrivesAndBackTiltOrOverspeedBrakes()
	{
		Level level = new Level();
		level.Run("0 0 -1 0 1 0");
		Assert.Equal("31.2 0", Run(level, "0 0.3 -1 0 1 0", "motor", "brake"));
		Assert.Equal("20", Run(level, "0 -0.3 -1 10 1 0", "brake"));
		// Speed 25 is above the maxSpeed of 20 set by Level and is expected to brake at 100.
		Assert.Equal("100", Run(level, "0 0 -1 25 1 0", "brake"));
	}
	
	[Fact]
	public void SidewaysTiltSteers()
	{
		Level level = new Level();
		level.Run("0 0 -1 0 1 0");
		Assert.Equal("-2 CarveRight", Run(level, "0.5 0 -1 10 1 0", "turn", "anim"));
		Assert.Equal("2 CarveLeft", Run(level, "-0.5 0 -1 10 1 0", "turn", "anim"));
		Assert.Equal("-2 idle", Run(level, "0.5 0 -1 2 1 0", "turn", "anim"));
		Assert.Equal("Fast", Run(level, "0 0 -1 15 1 0", "anim"));
		Assert.Equal("Ski", Run(level, "0 0 -1 5 1 0", "anim"));
	}
	
	[Fact]
	public void SpeedSetsVolumeAndTrail()
	{
		Assert.Equal("0.25 30-55", Run(new Level(), "0 0 -1 10 1 0", "volume", "emission"));
	}
	
	[Fact]
	public void AirStopsTrailAndSoundAndLandingRestoresThem()
	{
		Level level = new Level();
		level.Run("0 0 -1 10 1 0");
		// Airborne, the camera is expected at cameraScript's airAngle of 30; landing returns it to
		// groundAngle 10.
		Assert.Equal("False False 30", Run(level, "0 0 -1 10 0 0", "trail", "sound", "camera"));
		Assert.Equal("True True 10", Run(level, "0 0 -1 10 1 0", "trail", "sound", "camera"));
	}
	
	[Fact]
	public void LandingAtASteepPitchCrashes()
	{
		Level level = new Level();
		foreach (string pitch in new[] { "45", "320" })
		{
			level.Run("0 0 -1 10 0 " + pitch);
			Assert.Equal("False 100", Run(level, "0 0 -1 10 1 " + pitch, "ragdoll", "health"));
		}
		level.Run("0 0 -1 10 0 90");
		// Of the three pitches only 90 crashes, for 20 damage; six frames have run in all, so time
		// and time3 read 0.12.
		Assert.Equal("True 80 0.12 0.12", Run(level, "0 0 -1 10 1 90", "ragdoll", "health", "time", "time3"));
		Assert.False(level.skier.skinedMesh.activeSelf);
		Assert.Equal(0, level.skier.secObj.transform.localEulerAngles.x);
	}
	
	[Fact]
	public void FinishLineStopsAndLoadsTheScoreAfterThreeSeconds()
	{
		PlayerPrefs.DeleteAll();
		Level level = new Level();
		string ride = level.Run("0 0 -1 10 1 0 10");
		Assert.Equal(ride, level.Run("trigger rock"));
		Assert.Equal("True True 0.2 0.2 ", Run(level, "trigger finish", "stopped", "finished", "newTime", "bestTime", "level"));
		// The finish wait of 3 s is 150 frames, so 149 leave the level empty and the next frame
		// loads localscore.
		Assert.Equal("", Run(level, "0 0 -1 0 1 0 149", "level"));
		Assert.Equal("localscore", Run(level, "0 0 -1 0 1 0", "level"));
		level = new Level();
		// 15 frames (0.3 s) keep the best at 0.2, while 5 frames (0.1 s) lower it.
		level.Run("0 0 -1 10 1 0 15");
		Assert.Equal("0.2", Run(level, "trigger finish", "bestTime"));
		level = new Level();
		level.Run("0 0 -1 10 1 0 5");
		Assert.Equal("0.1", Run(level, "trigger finish", "bestTime"));
	}
	
	[Fact]
	public void MessagesAddScoreAndForce()
	{
		Level level = new Level();
		level.Run("0 0 -1 0 1 0");
		Assert.Equal("10", Run(level, "send AddScore", "score"));
		Assert.Equal("-30", Run(level, "send AddForce", "speed"));
	}
}
