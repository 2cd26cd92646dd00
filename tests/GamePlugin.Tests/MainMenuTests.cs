/*
 * Drives the BrokenGalaxy main menu by clicking named objects on a started host. It checks which
 * of the four menu groups is active, how the new-game and options buttons change shared settings,
 * and that quitting ends the host. Each host test starts its own host with Games.Start and reads
 * GameData.Instance or DualityApp.UserData after the clicks to see their effect. The last test
 * calls MapParameters directly, without a host.
 */
using System.Linq;
using BrokenGalaxy;
using Duality;
using Duality.Resources;
using Launcher;
using Xunit;

namespace GamePlugin.Tests
{
	public class MainMenuTests
	{
		/// <summary>
		/// The tests expect exactly one of these groups to be active between clicks.
		/// </summary>
		private static readonly string[] GROUPS = { "UI/MainMenu", "UI/NewGameMenu", "UI/OptionsMenu", "UI/QuitMenu" };

		private static string[] ActiveGroups(Host host)
		{
			// Filters in GROUPS order, so a result of { "UI/MainMenu" } means the main group is
			// the only active one.
			return GROUPS.Where(g => host.Find(g).Active).ToArray();
		}

		[Fact]
		public void EachButtonShowsItsGroupAndBackReturnsToTheMain()
		{
			var host = Games.Start("BrokenGalaxy");
			// Each tuple is a main-menu button, the group it opens, and the button in that group
			// that leads back; the quit group's way back is No, not Back.
			foreach (var (button, group, back) in new[] { ("NewGame", "UI/NewGameMenu", "Back"), ("Options", "UI/OptionsMenu", "Back"), ("Quit", "UI/QuitMenu", "No") })
			{
				host.Click("UI/MainMenu/" + button);
				Assert.Equal(new[] { group }, ActiveGroups(host));
				host.Click(group + "/" + back);
				Assert.Equal(new[] { "UI/MainMenu" }, ActiveGroups(host));
			}

			// LoadGame is expected to change nothing here: no group switches and the scene stays
			// MainMenu.
			host.Click("UI/MainMenu/LoadGame");
			Assert.Equal(new[] { "UI/MainMenu" }, ActiveGroups(host));
			Assert.Equal("MainMenu", Scene.Current.Name);
		}

		[Fact]
		public void UpAndDownButtonsChangeTheNewGameSettingsShownBesideThem()
		{
			var host = Games.Start("BrokenGalaxy");
			// Known starting values make the clicks give fixed numbers: width 10 to 12 after two
			// Ups, height 10 to 11 and back to 10, AI 1 to 2. Systems rises from 15 to 18, which
			// keeps 0.15 systems per cell on the 12×10 map.
			GameData.Instance.MapParameters = new MapParameters { Width = 10, Height = 10, AIPlayers = 1, Systems = 15 };
			host.Click("UI/MainMenu/NewGame");
			host.Click("UI/NewGameMenu/Width/Up");
			host.Click("UI/NewGameMenu/Width/Up");
			host.Click("UI/NewGameMenu/Height/Up");
			host.Click("UI/NewGameMenu/Height/Down");
			host.Click("UI/NewGameMenu/AI/Up");

			MapParameters parameters = GameData.Instance.MapParameters;
			Assert.Equal((12, 10, 2, 18), (parameters.Width, parameters.Height, parameters.AIPlayers, parameters.Systems));
			// Each label joins the setting's name and its value with "/n", and the values match
			// the ones asserted above.
			Assert.Equal(new[] { "Width/n12", "Height/n10", "AI Players/n2", "Systems/n18" }, Games.Texts(host));

			host.Click("UI/NewGameMenu/AI/Down");
			// parameters was read before this click, so the check only holds if Down changes that
			// same object rather than replacing it.
			Assert.Equal(1, parameters.AIPlayers);
		}

		[Fact]
		public void OptionsChangeTheVolumeAndTheResolution()
		{
			var host = Games.Start("BrokenGalaxy");
			host.Click("UI/MainMenu/Options");
			host.Click("UI/OptionsMenu/Volume/Down");
			host.Click("UI/OptionsMenu/Volume/Down");
			// Two Downs give 0.8, compared to three decimal places, and the label shows it as 8.
			Assert.Equal(0.8f, DualityApp.UserData.SfxMasterVol, 3);
			Assert.Contains("Volume/n8", Games.Texts(host));
			for (int i = 0; i < 5; i++) host.Click("UI/OptionsMenu/Volume/Up");
			// Five Ups from 0.8 give exactly 1, so the volume is expected to stop at 1 rather than
			// reach 1.3.
			Assert.Equal(1f, DualityApp.UserData.SfxMasterVol);

			host.Click("UI/OptionsMenu/Resolution/Next");
			Resolution selected = GameData.Instance.GameOptions.SelectedResolution;
			// Next is expected to pick a real size (non-zero width), and the engine's
			// TargetResolution follows the selection.
			Assert.NotEqual(0, selected.Width);
			Assert.Equal(new Vector2(selected.Width, selected.Height), DualityApp.TargetResolution);
			Assert.Contains($"Resolution/n{selected.Width}x{selected.Height}", Games.Texts(host));

			// Back from the first size wraps round past Windowed to the last one.
			host.Click("UI/OptionsMenu/Resolution/Prev");
			host.Click("UI/OptionsMenu/Resolution/Prev");
			Assert.Equal(GameData.Instance.GameOptions.AvailableResolutions.Last().Width, GameData.Instance.GameOptions.SelectedResolution.Width);
		}

		[Fact]
		public void QuitThenYesEndsTheProgram()
		{
			var host = Games.Start("BrokenGalaxy");
			host.Click("UI/MainMenu/Quit");
			Assert.False(host.Terminated);
			host.Click("UI/QuitMenu/Yes");
			// Quit alone only opens the quit group; the host ends only on Yes.
			Assert.True(host.Terminated);
		}

		[Fact]
		public void MapParametersStayWithinTheirBoundsAndKeepTheDensity()
		{
			// The test expects width and height to stay in 10 to 30 and AI players in 1 to 4.
			// Systems keep 0.15 per cell: 10×30 gives 45 and 30×30 gives 135. Width and AI at
			// their minimum ignore -1, and height 10 + 25 stops at 30.
			var parameters = new MapParameters { Width = 10, Height = 10, AIPlayers = 1, Systems = 15 };
			parameters.ChangeWidth(-1);
			parameters.ChangeHeight(25);
			parameters.ChangeAI(-1);
			Assert.Equal((10, 30, 1, 45), (parameters.Width, parameters.Height, parameters.AIPlayers, parameters.Systems));

			parameters.ChangeWidth(100);
			parameters.ChangeAI(100);
			Assert.Equal((30, 30, 4, 135), (parameters.Width, parameters.Height, parameters.AIPlayers, parameters.Systems));
		}
	}
}
