/*
 * Saves a custom track through the game's Track class, lists it with TrackRepository and loads it
 * back field by field, and checks that a name climbing out of the track folder is refused. The
 * constructor gives each test its own fresh home, so the custom list holds only what that test
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 4: track files, through the game's own Track and TrackRepository.
public class TrackFilesTests
{
	public TrackFilesTests()
	{
		GameRun.NewHome();
	}

	[Fact]
	public void CustomTrackIsSavedListedAndLoadedBackEqual()
	{
		Track track = new Track("Bumpy_Hill", Track.CUSTOM_TYPE);
		track.terrainIndex = 2;
		track.trackLine = new[] { new Vector3(0, 1, 0), new Vector3(10, 3, 0), new Vector3(20, 2, 0) };
		// One obstacle with set position, rotation and scale, so the loaded copy can be compared
		// field by field.
		track.obstacles.Add(new TrackObstacle("Obstacle_3_1", 2) { position = new float[] { 5, 2, 0 }, rotation = new float[] { 0, 0, 22.5f }, isDynamic = false, scale = 40 });
		track.imageData = new byte[] { 1, 2, 3, 4 };
		track.author = "Rider";
		track.bestTime = 12.5f;
		track.SaveCustomTrack();

		// TrackRepository is a component, so it needs a GameObject to live on.
		TrackRepository repository = new GameObject("Repository").AddComponent<TrackRepository>();
		string[] names = repository.GetCustomTrackList();
		Assert.Equal(new[] { "Bumpy_Hill" }, names);

		Track loaded = new Track("Bumpy_Hill", Track.CUSTOM_TYPE);
		Assert.True(loaded.LoadTrackInt());
		Assert.Equal(2, loaded.terrainIndex);
		Assert.Equal(track.trackLine, loaded.trackLine);
		TrackObstacle obstacle = Assert.Single(loaded.obstacles);
		Assert.Equal("Obstacle_3_1", obstacle.name);
		Assert.Equal(new float[] { 5, 2, 0 }, obstacle.position);
		Assert.Equal(new float[] { 0, 0, 22.5f }, obstacle.rotation);
		Assert.False(obstacle.isDynamic);
		Assert.Equal(40, obstacle.scale);
		Assert.Equal(new byte[] { 1, 2, 3, 4 }, loaded.imageData);
		Assert.Equal("Rider", loaded.author);
		Assert.Equal(12.5f, loaded.bestTime);
		Assert.Equal(40, loaded.HashCode.Length);
	}

	[Fact]
	public void TrackNameThatLeavesTheFolderIsRefused()
	{
		// The name climbs two folders up; saving must throw IOException and loading must report
		// false.
		Track track = new Track("../../Escaped", Track.CUSTOM_TYPE) { trackLine = new Vector3[0], author = "", imageData = new byte[0] };
		Assert.Throws<IOException>(() => track.SaveCustomTrack());
		Assert.False(track.LoadCustomTrack());
	}
}
