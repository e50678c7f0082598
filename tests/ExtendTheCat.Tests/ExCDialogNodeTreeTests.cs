/*
 * Opens the game-start dialog through the scenario part's PostGameStart on a paused game. It then
 * drives the dialog by calling the window stack's GUI pass once per simulated frame. Each call
 * gets a fresh Event and starts with the recorded textures and sounds cleared, so every assertion
 * sees only that call's output. One test counts calls to check when textures appear and which are
 * drawn. The other clicks where the option sits and checks when the dialog closes and what closing
 * restores.
 */
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.Sound;
using Xunit;

namespace ExtendTheCat.Tests;

/// <summary>
/// The game-start dialog, opened from the entry screen and drawn once a call as the game does.
/// </summary>
public class ExCDialogNodeTreeTests
{
    private static Window Open()
    {
        TestGame.Start();
        // Pausing first lets the close test see that closing sets time speed back to Normal.
        Find.TickManager.CurTimeSpeed = TimeSpeed.Paused;
        TestGame.MakePart("ねこ").PostGameStart();
        return Find.WindowStack.Windows.Single();
    }

    private static void Draw(EventType type = EventType.Layout, float mouseY = 0f)
    {
        Widgets.drawnTextures.Clear();
        SoundStarter.played.Clear();
        // A new Event each call keeps an earlier mouse-down or key from carrying over; x = 100
        // keeps the click inside the window's width.
        Event.current = new Event { type = type, mousePosition = new Vector2(100f, mouseY) };
        Find.WindowStack.WindowStackOnGUI();
    }

    [Fact]
    public void Animation_ShiroComesInThenFourCatsLoopWithNoMissingTexture()
    {
        Open();
        for (int call = 1; call <= 4000; call++)
        {
            Draw();
            string[] drawn = Widgets.drawnTextures.Select(d => d.texture?.name).ToArray();
            // For the first 180 calls nothing may be drawn at all.
            if (call <= 180)
            {
                Assert.Empty(drawn);
            }
            if (call == 230)
            {
                Assert.Equal(new[] { "Things/Pawn/Animal/NEKO/Shiro_east" }, drawn);
                // At call 230 Shiro is drawn at x = -78, left of the window's origin, and the cat
                // call has sounded exactly once during that call.
                Assert.Equal(-78f, Widgets.drawnTextures[0].rect.x);
                Assert.Equal("Pawn_Cat_Call", Assert.Single(SoundStarter.played).defName);
            }
            if (call > 1000)
            {
                // A texture that failed to load is drawn as null, so this counts only textures
                // that were found; the Log.Errors check after the loop covers failed loads.
                Assert.Equal(7, drawn.Count(name => name != null));
            }
        }
        Assert.Empty(Log.Errors);
    }

    [Fact]
    public void Close_OnlyOnceTheOptionShowsThenRestoresTheGame()
    {
        Window dialog = Open();
        // The click point is 10 pixels above the window's bottom edge, where the option is drawn
        // once it shows.
        float optionY = dialog.InitialSize.y - 10f;
        // Each pass makes two calls, a layout and a click, so the loop covers calls 1 to 400 and
        // no click in that span may close the window.
        for (int call = 1; call <= 400; call += 2)
        {
            Draw();
            Draw(EventType.MouseDown, optionY);
            Assert.Single(Find.WindowStack.Windows);
        }
        // Calls 401 and 402: this click must close the dialog.
        Draw();
        Draw(EventType.MouseDown, optionY);
        Assert.Empty(Find.WindowStack.Windows);
        Assert.False(Find.MusicManagerPlay.disabled);
        Assert.True(Find.MusicManagerPlay.silenceUntil > Time.realtimeSinceStartup);
        Assert.False(Find.WindowStack.GameStartDialogOpen);
        Assert.Equal(TimeSpeed.Normal, Find.TickManager.CurTimeSpeed);
        Assert.Equal(new[] { "GameStartDialogClosed" }, TutorSystem.events);
        // The game-start sting must be the only sound played during the closing click.
        Assert.Same(SoundDefOf.GameStartSting, Assert.Single(SoundStarter.played));
    }
}
