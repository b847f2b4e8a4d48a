/*
 * Checks the option window opened with the room's cashier&option button. Checking full screen sets
 * the graphics manager to full screen, and mute leaves an effect stopped right after it is played.
 * Quit ends the launch.
 */
using System.Collections;
using System.Collections.Generic;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace AndroidBingo.Tests
{
    public class OptionTests
    {
        [Fact]
        public void OptionWindowSetsFullScreenAndMuteAndQuitsTheGame()
        {
            using (var host = new GameHost())
            {
                var manager = host.EnterRoom("demo", "demo123", 0);
                host.Click(GameHost.Button(manager, "cashier&option"));
                var optionWin = GameHost.Get<OptionWindow>(manager, "optionWin");
                Assert.True(host.OnGame(() => optionWin.IsEnabled));

                var chkFullScreen = GameHost.Get<CheckBox>(optionWin, "chkFullScreen");
                // Click only raises the click handler, as an Update on release would, so the
                // checked state is set first on the game thread.
                host.OnGame(() => chkFullScreen.IsChecked = true);
                host.Click(chkFullScreen);
                Assert.True(host.OnGame(() => GameHost.Get<GraphicsDeviceManager>(host.Game, "graphics").IsFullScreen));

                var chkMute = GameHost.Get<CheckBox>(optionWin, "chkMute");
                host.OnGame(() => chkMute.IsChecked = true);
                host.Click(chkMute);
                var hitBall = (SoundEffectInstance)GameHost.Get<Dictionary<string, Hashtable>>(host.Game, "dicSound")["Effects"]["hitBall"];
                // The effect is played and its state read in one game-loop step, so the state
                // shown is the one straight after PlayEffectCue.
                Assert.Equal(SoundState.Stopped, host.OnGame(() => { manager.PlayEffectCue("hitBall"); return hitBall.State; }));

                host.Click(GameHost.Get<Control>(optionWin, "btnQuit"));
                // Quit must make the launch return within ten seconds.
                Assert.True(host.Ends(10000));
            }
        }
    }
}
