/*
 * Checks the music feature: the song menu, playback, instrumental and volume controls, lyrics
 * parsed from LRC text and scrolled on a board, and the dance and camera path for each song. It
 * also covers model switching and MusicData.txt, which keeps the chosen song and a recent list of
 * five. The helper properties reach the controllers by object name, and tests drive them with tap,
 * Music and MusicMenu commands.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MusicTests : PlayerTest
{
	MusicController Music
	{
		get { return Find<MusicController>("Music"); }
	}

	MusicMenuController Menu
	{
		get { return Find<MusicMenuController>("MusicMenu"); }
	}

	string Lyrics()
	{
		// Joins the trimmed text of each lyric slot, top to bottom, so "la||" means only the top
		// slot holds text.
		return string.Join("|", Music.lyricTrans.Select(t => t.GetComponent<Text>().text.Trim()));
	}

	string DataFile
	{
		get { return Path.Combine(Persistent, "MusicData.txt"); }
	}

	int StatusCalls()
	{
		// Counts the loading-status calls sent to native code so far.
		return Count("GetLoadingInitStatus()");
	}

	// The app started again with this MusicData.txt saved.
	void RestartWithMusicData(string musicData)
	{
		// Written before Restart so start-up reads it.
		File.WriteAllText(DataFile, musicData);
		Restart();
	}

	[Fact]
	public void MenuStartBuildsSongRowsAndRestoresSavedSong()
	{
		// One row per song, each showing its name and length; with no saved choice the title is
		// empty.
		MenuItem3Event[] rows = Menu.parent.GetComponentsInChildren<MenuItem3Event>();
		Assert.Equal(new[] { "Morning 00:01", "Starlight 00:01" }, rows.Select(r => r.text.text + " " + r.time.text));
		Assert.Equal("", Menu.title.text);
		// "music":1 picks the second song and -1 marks empty places in lastmusic; on restart the
		// choice is restored loaded but not playing, with its first lyrics and camera path 1.
		RestartWithMusicData("{\"index\":[0],\"lastmusic\":[1,-1,-1,-1,-1],\"music\":1}");
		Assert.Equal("Starlight", Menu.title.text);
		Assert.Equal("Starlight", Menu.chooseItem.GetComponentInChildren<Text>().text);
		Assert.Same(Menu.parent.GetComponentsInChildren<MenuItem3Event>()[1].transform, Menu.chooseItem.parent);
		Assert.Equal("song_b", Music.audioSource.clip.name);
		Assert.False(Music.audioSource.isPlaying);
		Assert.Equal("oh|oh oh|", Lyrics());
		Assert.Equal(1, Find<CameraPathController>("CameraPath").current);
	}

	[Fact]
	public void PickAndDecideSongLoadsPlaysWithLyricsAndDanceThenSaves()
	{
		AnimationController dancer = Find<AnimationController>("Avatar");
		// A tap loads and plays the song, its instrumental under "<name>(inst)", its lyrics and a
		// 4 s dance on the override controller, and moves the camera path to 5.
		Run("tap MusicMenuItem 0", "wait 0.4");
		Assert.True(Music.audioSource.isPlaying);
		Assert.Equal("song_a", Music.audioSource.clip.name);
		Assert.Equal("song_a_inst", Music.musics["Morning(inst)"].audioclip.name);
		Assert.Equal("la la la|la|", Lyrics());
		Assert.Equal(4f, Music.dances["Morning"].length);
		Assert.Same(Music.dances["Morning"], dancer.overrideController["dance"]);
		Assert.True(dancer.animators[0].GetCurrentAnimatorStateInfo(0).IsName("dance"));
		Assert.Equal(5, Find<CameraPathController>("CameraPath").current);
		Run("tap MusicMenuItem 0", "wait 0.1");
		Assert.Equal("la la|la la la|la", Lyrics());
		// DecideMusic stops playback, closes the menu, writes the song first in lastmusic and logs
		// a statistics event named after the song.
		Run("MusicMenu DecideMusic");
		Assert.Equal("Morning", Menu.title.text);
		Assert.False(Music.audioSource.isPlaying);
		Assert.False(Menu.musicMenu.activeSelf);
		Assert.Equal("{\"index\":[0],\"lastmusic\":[0,-1,-1,-1,-1],\"music\":0}", File.ReadAllText(DataFile));
		Assert.Contains("SetESDataStatisticsData(11, 0, 0, 1, , Morning_divaprojectdecide, , )", Output.ToString());
	}

	[Fact]
	public void PlaybackControlsInstrumentalVolumeMenusAndRecording()
	{
		// InstButton swaps to the instrumental but keeps the play position, so after the 0.3 s
		// wait the time is within 0.3–0.4 s; StopMusic then pauses there instead of rewinding.
		Run("tap MusicMenuItem 0", "wait 0.1", "MusicMenu DecideMusic", "MusicMenu PlayMusic", "wait 0.3", "MusicMenu InstButton true");
		Assert.Equal("song_a_inst", Music.audioSource.clip.name);
		Assert.True(Music.audioSource.isPlaying);
		Assert.InRange(Music.audioSource.time, 0.3f, 0.4f);
		Assert.True(Menu.instButton.activeSelf && !Menu.originButton.activeSelf);
		Run("MusicMenu StopMusic", "wait 0.2");
		Assert.False(Music.audioSource.isPlaying);
		Assert.InRange(Music.audioSource.time, 0.3f, 0.4f);
		// Mute sets volume 0 and unmuting brings back the last slider value, 0.5.
		Run("Volume value 0.5");
		Assert.Equal(0.5f, Music.audioSource.volume);
		Run("MusicMenu MuteButton true");
		Assert.Equal(0f, Music.audioSource.volume);
		Assert.True(Menu.muteImage.activeSelf && !Menu.soundImage.activeSelf);
		Run("MusicMenu MuteButton false");
		Assert.Equal(0.5f, Music.audioSource.volume);
		Run("MusicMenu ChooseButton");
		Assert.True(Menu.musicMenu.activeSelf && !Menu.settingMenu.activeSelf);
		Run("MusicMenu SetButton true");
		Assert.True(Menu.settingMenu.activeSelf);
		// Recording takes the instrumental's .wav path under ExpressShow/Music, plays with the
		// lyric board shown and hides the menus; stopping undoes all of it.
		Run("MusicMenu ShowMusicMenu false", "MusicMenu RecordEvent true", "wait 0.1");
		Assert.EndsWith("/ExpressShow/Music/song_a_inst.wav", Find<CameraController>("CameraController").musicPath);
		Assert.True(Music.audioSource.isPlaying && Music.board.gameObject.activeSelf);
		Assert.False(Menu.musicUI.activeSelf || Menu.settingMenu.activeSelf);
		Run("MusicMenu RecordEvent false");
		Assert.False(Music.audioSource.isPlaying || Music.board.gameObject.activeSelf);
		Assert.True(Menu.musicUI.activeSelf && Menu.settingMenu.activeSelf);
	}

	[Fact]
	public void ModelSelectAndDivaModeSwitchModelsAndReportLoadingStatus()
	{
		List<ESModelType> loaded = new List<ESModelType>();
		Find<SelectESModelTypeBehaviour>("SelectModel").LoadingRoleStatusEvent += (s, e) => loaded.Add(e.Arg0);
		CameraPathController path = Find<CameraPathController>("CameraPath");
		Assert.Equal(0, StatusCalls());
		// Switch 1 reports once and opens the adjust board; selecting the male model removes
		// Avatar, shows the male menu, raises one Male event and reports twice more, for 3.
		Run("wait 1.5", "Avatar Switch 1");
		Assert.Equal(1, StatusCalls());
		Assert.True(Find<AvatarMenuController>("AvatarMenu").adjustBoard.activeSelf);
		Run("SelectModel SelectModelAction 1", "wait 2");
		Assert.Null(GameObject.Find("Avatar"));
		AvatarMenuController male = Find<AvatarMenuController>("AvatarMaleMenu");
		Assert.True(male.menu.activeSelf);
		Assert.Equal(new[] { ESModelType.Male }, loaded);
		Assert.Equal(3, StatusCalls());
		// Diva mode hides the model menu, opens the music menu on camera path 5 and reports once,
		// for 4; leaving stops the music and sets path -1, and returning to the female model
		// reports once more, for 5.
		Run("SelectModel SelectModelByDivaAction 1", "wait 1.5");
		Assert.False(male.gameObject.activeSelf);
		Assert.True(Menu.musicMenu.activeSelf);
		Assert.Equal(5, path.current);
		Assert.Equal(4, StatusCalls());
		Run("tap MusicMenuItem 1", "wait 0.5");
		Assert.True(Music.audioSource.isPlaying);
		Assert.True(Find<AnimationController>("AvatarMale").animators[0].GetCurrentAnimatorStateInfo(0).IsName("dance"));
		Run("SelectModel ExitModelByDivaAction 0");
		Assert.False(Music.audioSource.isPlaying);
		Assert.Equal(-1, path.current);
		Run("SelectModel SelectModelAction 0", "wait 2");
		Assert.Null(GameObject.Find("AvatarMale"));
		AvatarMenuController female = Find<AvatarMenuController>("AvatarMenu");
		Assert.True(female.menu.activeSelf && !female.adjustBoard.activeSelf);
		Assert.Equal(5, StatusCalls());
	}

	[Theory]
	[InlineData("[ti:Song]\n[ar:Me]\n[00:01.50]a\n[01:05:50]b\n", "Song", "Me", "1.5 a|65.5 b")]
	[InlineData("intro\n[00:02.00][00:03.00]c\n[00:04]d", "", "", "2 |3 c|4 d")]
	[InlineData(null, "", "", "0 |0 ")]
	public void LrcTagsGiveTitleArtistAndTimedLinesPaddedToTwo(string lrc, string title, string artist, string lines)
	{
		MusicController.Music music = new MusicController.Music(null, lrc);
		Assert.Equal(title + "/" + artist, music.title + "/" + music.artist);
		Assert.Equal(lines, string.Join("|", music.lyrics.Select(l => l.time.ToString(CultureInfo.InvariantCulture) + " " + l.word.Trim())));
	}

	[Theory]
	[InlineData(0.5f, 0)]
	[InlineData(9f, 2)]
	public void CurrentLyricIsTheLastStartedBeforeTheTime(float time, int index)
	{
		// For stamps at 1, 2 and 3 s, 0.5 comes before every line yet still gives 0, and 9 gives
		// the last index, 2.
		Assert.Equal(index, new MusicController.Music(null, "[00:01]a[00:02]b[00:03]c").GetCurrentLyric(time));
	}

	// Slots top to bottom: the line sung now, then the next two; blanks fill in after the last line, and a jump
	// (InstButton keeps the time over a restart) catches up.
	[Theory]
	[InlineData(0.7f, false, "la||")]
	[InlineData(0.6f, true, "la||")]
	public void LyricsScrollWithAudioTime(float time, bool inst, string lines)
	{
		// At 0.7 s the last line "la" is current and the two slots below are blank; with the
		// instrumental swap at 0.6 s the time carries over, and 0.1 s later the slots match.
		Run("tap MusicMenuItem 0", "wait " + time.ToString(CultureInfo.InvariantCulture));
		if (inst)
		{
			Run("MusicMenu InstButton true", "wait 0.1");
		}
		Assert.Equal(lines, Lyrics());
	}

	[Fact]
	public void LyricWiderThanBoardSlidesLeftOverItsInterval()
	{
		Run("tap MusicMenuItem 0", "wait 0.1");
		// A 150-character first line lasting 0.6 s is wider than the board; it starts near
		// +overflow, half the excess width, and by 0.3 s has slid past centre to between -0.05 and
		// -0.3 of it.
		Music.musics["Long"] = new MusicController.Music(Music.audioSource.clip, "[00:00.00]" + new string('x', 150) + "[00:00.60]b");
		Run("Music stanbyMusic Long", "MusicMenu PlayMusic");
		RectTransform top = Music.lyricTrans[0];
		float overflow = (top.sizeDelta.x - Music.board.sizeDelta.x) / 2f;
		Assert.True(overflow > 0f);
		Assert.InRange(top.anchoredPosition.x, overflow * 0.8f, overflow);
		Run("wait 0.3");
		Assert.InRange(top.anchoredPosition.x, -overflow * 0.3f, -overflow * 0.05f);
	}

	[Fact]
	public void LoadingStatusGoesToNativeOnlyForAModelWhoseLoadingEventCame()
	{
		// Start-up reports once; selecting the male model in diva mode adds nothing, while the
		// plain select action adds two, for 3.
		Run("wait 2");
		Assert.Equal(1, StatusCalls());
		Run("SelectModel SelectModelByDivaAction 1", "wait 2");
		Assert.Equal(1, StatusCalls());
		Run("SelectModel SelectModelAction 1", "wait 2");
		Assert.Equal(3, StatusCalls());
	}

	[Theory]
	[InlineData("{\"index\":[0],\"lastmusic\":[1,-1,-1],\"music\":1}", true)]
	[InlineData("not json", false)]
	public void MusicDataOfOtherSizesOrBadFallsBackToDefaults(string saved, bool rewritten)
	{
		// A recent list of three instead of five is reset and rewritten with defaults; text that
		// is not JSON stays in the file untouched, and either way no song is restored.
		RestartWithMusicData(saved);
		Assert.Equal("", Menu.title.text);
		Assert.Equal(rewritten ? "{\"index\":[0],\"lastmusic\":[-1,-1,-1,-1,-1],\"music\":-1}" : saved, File.ReadAllText(DataFile));
	}

	// Over the cache limit the other song goes, with its instrumental; the current one keeps its own.
	[Fact]
	public void CacheOverItsLimitKeepsTheCurrentSongsInstrumental()
	{
		// With a limit of two entries, loading Starlight and then Morning again leaves only
		// Morning and its instrumental.
		Run("Music musicsMax 2", "tap MusicMenuItem 0", "wait 0.2", "tap MusicMenuItem 1", "wait 0.2", "tap MusicMenuItem 0", "wait 0.2");
		Assert.Equal(new[] { "Morning", "Morning(inst)" }, Music.musics.Keys.OrderBy(k => k));
		Run("MusicMenu DecideMusic", "MusicMenu InstButton true");
		Assert.Equal("song_a_inst", Music.audioSource.clip.name);
	}

	[Fact]
	public void DecidedSongMovesToFrontOfRecentList()
	{
		// Deciding Morning then Starlight gives [1,0,...]; deciding Morning again moves 0 to the
		// front without a duplicate, giving [0,1,...].
		Run("tap MusicMenuItem 0", "wait 0.2", "MusicMenu DecideMusic", "MusicMenu ChooseButton", "tap MusicMenuItem 1", "wait 0.2", "MusicMenu DecideMusic");
		Assert.Equal("{\"index\":[0],\"lastmusic\":[1,0,-1,-1,-1],\"music\":1}", File.ReadAllText(DataFile));
		Run("MusicMenu ChooseButton", "tap MusicMenuItem 0", "wait 0.2", "MusicMenu DecideMusic");
		Assert.Equal("{\"index\":[0],\"lastmusic\":[0,1,-1,-1,-1],\"music\":0}", File.ReadAllText(DataFile));
	}
}
