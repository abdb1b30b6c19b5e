/*
 * One xunit test walking level select through a song lock, a level lock and the gem prices they
 * take from PlayerPrefs STORED_REMNANT0 to 3. It rotates songs with NextSong and PrevSong and sets
 * stored gems with pref commands. After each confirm it checks both the views and the stored
 * counts, including a purchase that fails and must leave everything locked.
 */
using Xunit;
using Common.Query;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// Priced songs and levels stay locked until the stored gems pay for them.
	/// </summary>
	public class LockTests
	{
		[Fact]
		public void PricedSongAndLevelUnlockOnlyWhenTheStoredGemsPayForThem()
		{
			ToLevelSelect();
			Assert.False(Active("LockedView"));
			Run("signal NextSong", "wait 0.5");
			// The second song has its Hard level locked, and the third is locked as a whole at
			// price 10.
			Assert.True(Active("HardLocked"));
			Run("signal NextSong", "wait 0.5");
			Assert.Equal("Last Signal", Text("SongNameLabel"));
			Assert.True(Active("LockedView"));
			Assert.False(Active("Difficulties"));
			Assert.Equal("10", Text("HighPrice"));

			// While the dialog is open it is the top input layer. With no gems stored, confirming
			// closes it but the song stays locked and slot 0 stays 0.
			Run("signal RequestUnlockSong");
			Assert.True(Active("UnlockConfirmation"));
			Assert.Equal("UnlockConfirmation", QuerySystem.Query<string>("GetTopInputLayer"));
			Run("signal ConfirmSongUnlock", "wait 0.1");
			Assert.False(Active("UnlockConfirmation"));
			Assert.True(Active("LockedView"));
			Assert.Equal(0, Stored(0));

			// With 12 in each slot, the price of 10 is taken from every slot, so 12 − 10 leaves 2,
			// shown in StoredGemCount3.
			Run("pref STORED_REMNANT0 12", "pref STORED_REMNANT1 12", "pref STORED_REMNANT2 12", "pref STORED_REMNANT3 12");
			Run("signal RequestUnlockSong", "signal ConfirmSongUnlock", "wait 0.1");
			Assert.False(Active("LockedView"));
			Assert.True(Active("Difficulties"));
			Assert.True(Active("HardLevel"));
			Assert.False(Active("HardLocked"));
			Assert.Equal(2, Stored(3));
			Assert.Equal("2", Text("StoredGemCount3"));
			Assert.Equal("LevelSelect", QuerySystem.Query<string>("GetTopInputLayer"));

			Run("signal PrevSong", "wait 0.5");
			Assert.Equal("Glass Tempo", Text("SongNameLabel"));
			Assert.True(Active("HardLocked"));
			Assert.False(Active("HardLevel"));
			Assert.True(Active("EasyLevel"));
			// Selecting Hard on Glass Tempo shows price 5. With 2 in each slot the unlock fails,
			// logs its message and leaves slot 0 at 2.
			Run("signal ValidateLevelState SelectedDifficulty=hard");
			Assert.Equal("5", Text("LowLevelPrice"));
			Run("signal ConfirmLevelUnlock");
			Assert.True(Logged("YOU CANT AFFORD THIS POOR BOY"));
			Assert.True(Active("HardLocked"));
			Assert.Equal(2, Stored(0));

			// With 7 in each slot the price of 5 is paid, and 7 − 5 leaves 2 in slot 1.
			Run("pref STORED_REMNANT0 7", "pref STORED_REMNANT1 7", "pref STORED_REMNANT2 7", "pref STORED_REMNANT3 7", "signal ConfirmLevelUnlock");
			Assert.False(Active("HardLocked"));
			Assert.True(Active("HardLevel"));
			Assert.Equal(2, Stored(1));
			// Moving away and back still shows the Hard level open, so the unlock outlasts the
			// song switch.
			Run("signal NextSong", "wait 0.5", "signal PrevSong", "wait 0.5");
			Assert.True(Active("HardLevel"));
		}
	}
}
