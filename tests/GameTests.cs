/*
 * Scripted-scene tests for the game: each test calls boot, drives it through UI button handlers,
 * input axes, direct writes to the colour map and simulated time, then checks players, leaderboard
 * rows, bonuses, panels and ad counters. RoundTests also holds the helpers that PlayerTests and
 * AdTests reuse. Ad counters keep counting across tests, so tests read a baseline before acting
 * rather than expecting absolute values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Es.InkPainter;
using GameAnalyticsSDK;
using Heyzap;
using UnityEngine;
using Xunit;

// The game keeps its managers in static instances, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoundTests
{
    /// <summary>
    /// Rebuilds the scene and runs one frame so the manager instances are ready, then zeroes both
    /// axes so no heading set by an earlier test, such as the steering test's Horizontal 1, carries
    /// into this one.
    /// </summary>
    internal static void boot()
    {
        Scene.build();
        Engine.RunFrame();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    /// <summary>
    /// Keeps the leaderboard's order, which the tests treat as rank order, best first: Last() is
    /// the next player to be eliminated.
    /// </summary>
    internal static List<PlayerController> living()
    {
        return LeaderBoardManager.instance.allPlayerList.Where(p => !p.isPlayerKilled()).ToList();
    }

    internal static List<Bonus> bonuses()
    {
        // bonusList is a private instance field read by reflection; if it is renamed, GetField
        // returns null and the next line throws.
        var field = typeof(BonusManager).GetField("bonusList", BindingFlags.NonPublic | BindingFlags.Instance);
        return (List<Bonus>)field.GetValue(BonusManager.instance);
    }

    [Fact]
    public void bootPlacesSixAIsTheHumanAndSixBonuses()
    {
        boot();
        var gc = GameController.instance;
        var ais = gc.aiPlayerList;
        // AIs take ids 1 to 6 and the human 999, which is why tests write 999 into the colour map
        // for the human.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, ais.Select(p => p.playerId));
        Assert.Equal(SkinManager.instance.getAIColorList(), ais.Select(p => p.playerColor));
        Assert.All(ais, a => Assert.All(ais.Where(b => b != a), b => Assert.True(Vector3.Distance(a.transform.position, b.transform.position) >= 3)));
        Assert.Equal(999, gc.myPlayerController.playerId);
        Assert.Equal(SkinManager.instance.getPlayerColor(), gc.myPlayerController.playerColor);
        // Two bonuses of each of the three types.
        Assert.Equal(new[] { 2, 2, 2 }, bonuses().GroupBy(b => b.bonusType).Select(g => g.Count()));
        Assert.True(GameAnalytics.initializeCount > 0 && OneSignal.initialized);
        Assert.Equal("bottom", HZBannerAd.shownPositions.Last());
    }

    [Fact]
    public void aRoundEliminatesTheLastRankedAfter15sThenEvery7sUntilTheHumanWins()
    {
        boot();
        UIController.instance.playClicked();
        // The human holds half the map, so it stays above the last-ranked AI.
        for (int x = 0; x < 40; x++)
            for (int y = 0; y < 80; y++)
                ColorMap.instance.setPoint(x, y, 999);

        // The warning shows at 10.5 s, five seconds before the first elimination at 15 s. The
        // checks then trace 14.75 s with 7 left, 15.25 s with 6, and 22.25, 29.25, 36.25 and 43.25
        // s with 5 down to 2, matching eliminations every 7 s.
        Scene.run(10.5f);
        var rows = LeaderBoardManager.instance.leaderBoardRowInfoList;
        var shown = rows.Where(r => r.eliminationImage.gameObject.activeInHierarchy).ToList();
        Assert.Equal(living().Last().playerName + " will be eliminated in 5 secs", shown.Single().playerEliminationText.text);

        Scene.run(4.25f);
        Assert.Equal(7, living().Count);
        Scene.run(0.5f);
        Assert.Equal(6, living().Count);
        for (int left = 5; left >= 2; left--)
        {
            Scene.run(7);
            Assert.Equal(left, living().Count);
        }
        // At 50.25 s the sixth elimination leaves only the human, which ends the round as a win.
        Scene.run(7);
        Assert.Equal(new[] { GameController.instance.myPlayerController }, living());
        Assert.True(UIController.instance.gameOverPanel.activeSelf && !UIController.instance.inGamePanel.activeSelf);
        Assert.Equal("You Win!", UIController.instance.gameOverText.text);
    }

    [Fact]
    public void eliminationTakesTheLastRankedAmongTheLiving()
    {
        boot();
        UIController.instance.playClicked();
        var ais = GameController.instance.aiPlayerList;
        // AI n holds 100 * n cells, the human 350: AI 1 is last, then AI 2.
        for (int n = 1; n <= 6; n++)
            for (int cell = 0; cell < 100 * n; cell++)
                ColorMap.instance.setPoint(n * 10 + cell / 80, cell % 80, n);
        // Column ranges keep owners apart: AI 6's 600 cells fill columns 60 to 67, and the human's
        // 350 fill columns 70 to 74.
        for (int cell = 0; cell < 350; cell++)
            ColorMap.instance.setPoint(70 + cell / 80, cell % 80, 999);

        // Each call removes the last-ranked living player: first AI 1 with 100 cells, then AI 2
        // with 200.
        GameController.instance.killPlayer(7);
        GameController.instance.killPlayer(6);
        // Remaining order by cells: AI 6 (600), AI 5 (500), AI 4 (400), human (350), AI 3 (300).
        Assert.Equal(new[] { ais[5], ais[4], ais[3], GameController.instance.myPlayerController, ais[2] }, living());
        Assert.False(ais[0].gameObject.activeSelf || ais[1].gameObject.activeSelf);
    }

    [Fact]
    public void takingAPaintedCellMovesOnePointToThePainter()
    {
        boot();
        var ai = GameController.instance.aiPlayerList[0];
        var me = GameController.instance.myPlayerController;
        for (int y = 0; y < 64; y++)
            ColorMap.instance.setPoint(79, y, 1);
        // Here 64 cells give a share of 1.0, so each cell counts 1/64.
        Assert.Equal(1.0f, ai.getCompletePercentage());

        // Taken, then painted again by its owner.
        for (int y = 0; y < 128; y++)
            ColorMap.instance.setPoint(79, y % 64, 999);
        // The first 64 writes move every point from AI 1 to the human; the second 64 find cells
        // the human already owns and add nothing.
        Assert.Equal(0.0f, ai.getCompletePercentage());
        Assert.Equal(1.0f, me.getCompletePercentage());
        // The human compares as -1 against the AI because a higher share sorts earlier.
        Assert.Equal(-1, me.CompareTo(ai));
    }

    [Fact]
    public void theResultButtonResetsToTheMenuAndTheNextRoundStartsAfresh()
    {
        boot();
        var ui = UIController.instance;
        var me = GameController.instance.myPlayerController;
        ui.playClicked();
        // By 15.5 s the human, with no cells, has fallen in the first elimination; declining the
        // second chance and continuing leads back to the menu.
        Scene.run(15.5f);
        ui.noThanksClicked();
        ui.gameOverContinueClicked();
        Assert.Empty(GameController.instance.inkCanvas.paintedPoints);
        Assert.True(ui.mainMenuPanel.activeSelf && !ui.gameOverPanel.activeSelf);
        Assert.Equal(7, LeaderBoardManager.instance.allPlayerList.Count(p => p.gameObject.activeSelf));

        ui.playClicked();
        Assert.Equal(7, living().Count);
        Assert.All(living(), p => Assert.Equal(0f, p.getCompletePercentage()));
        // An owner of -1 marks an unclaimed cell, so every cell must be free after the reset.
        Assert.All(ColorMap.instance.colorArray, column => Assert.All(column, owner => Assert.Equal(-1, owner)));
    }
}

public class PlayerTests
{
    [Fact]
    public void aSteeredHumanClaimsCellsAndStaysInsideTheMap()
    {
        RoundTests.boot();
        var me = GameController.instance.myPlayerController;
        UIController.instance.playClicked();
        me.transform.position = new Vector3(-9, 0.5f, 9);
        Input.SetAxis("Horizontal", 1);
        Scene.run(2);
        // With no axis held it keeps its heading, until the edge of the map stops it.
        Input.SetAxis("Horizontal", 0);
        Scene.run(5);
        // The x position stops at exactly 10, the edge of the map.
        Assert.Equal(10f, me.transform.position.x);
        float share = me.getCompletePercentage();
        Assert.True(share > 0.5f);

        Input.SetAxis("Vertical", -1);
        Scene.run(5);
        // The same edge rule applies on z, at -10.
        Assert.Equal(-10f, me.transform.position.z);
        Assert.True(me.getCompletePercentage() > share);
        Assert.Contains(me.playerColor, GameController.instance.inkCanvas.paintedPoints.Values);
    }

    [Fact]
    public void aBonusGivesItsEffectUntilTheNextOneOrForFiveSecondsAndIsReplacedByOneOfTheSameType()
    {
        RoundTests.boot();
        var me = GameController.instance.myPlayerController;
        UIController.instance.playClicked();
        foreach (var type in new[] { BonusType.SCALE_UP, BonusType.SPEED_UP, BonusType.TRIPLE_UP })
        {
            // The one to take lies 3 or more from every AI, the others off the map.
            var bonus = RoundTests.bonuses().First(b => b.bonusType == type);
            moveBonusesOffTheMap();
            bonus.transform.position = GameController.instance.getRandomPositionForPlacement();
            me.transform.position = bonus.transform.position;
            // Steering toward the centre keeps the next measured step clear of the map edge, so
            // the distance check below is not cut short.
            Input.SetAxis("Horizontal", -System.Math.Sign(me.transform.position.x));
            Input.SetAxis("Vertical", -System.Math.Sign(me.transform.position.z));
            Engine.RunFrame();
            // The taken bonus is removed and one of the same type takes its place, keeping two of
            // each.
            Assert.DoesNotContain(bonus, RoundTests.bonuses());
            Assert.Equal(new[] { 2, 2, 2 }, RoundTests.bonuses().GroupBy(b => b.bonusType).Select(g => g.Count()));

            // Moved again so the replacement cannot be picked up during the measured frame.
            moveBonusesOffTheMap();
            var before = me.transform.position;
            Engine.RunFrame();
            // A normal frame moves 4/32, and a speed bonus makes it 6/32.
            Assert.Equal(type == BonusType.SPEED_UP ? 6f / 32 : 4f / 32, Vector3.Distance(before, me.transform.position), 0.001);
            // Only the newest bonus acts, so scale is 1.5 only while SCALE_UP is the last one
            // taken.
            Assert.Equal(type == BonusType.SCALE_UP ? 1.5f : 1f, me.transform.localScale.x);
            Assert.Equal(type == BonusType.TRIPLE_UP, me.leftBrusher.gameObject.activeSelf && me.rightBrusher.gameObject.activeSelf);
        }
        // TRIPLE_UP, the last one taken, still holds just under five seconds later and is gone
        // just after.
        Scene.run(4.9f);
        Assert.True(me.leftBrusher.gameObject.activeSelf);
        Scene.run(0.2f);
        Assert.False(me.leftBrusher.gameObject.activeSelf || me.rightBrusher.gameObject.activeSelf);
    }

    static void moveBonusesOffTheMap()
    {
        foreach (var b in RoundTests.bonuses())
            b.transform.position = new Vector3(100, 0.5f, 100);
    }
}

public class AdTests
{
    [Fact]
    public void aLostRoundOffersOneSecondChanceThatRevivesAndResumesTheRound()
    {
        RoundTests.boot();
        var ui = UIController.instance;
        var me = GameController.instance.myPlayerController;
        int rewarded = HZIncentivizedAd.shownCount;
        ui.playClicked();
        // At 15.25 s the human, holding no cells, has just been eliminated at the 15 s mark.
        Scene.run(15.25f);
        Assert.True(me.isPlayerKilled() && ui.secondPanel.activeSelf && !ui.gameOverPanel.activeSelf);

        ui.watchAdClicked();
        Assert.Equal(rewarded + 1, HZIncentivizedAd.shownCount);
        Assert.True(me.gameObject.activeSelf && !ui.secondPanel.activeSelf && ui.inGamePanel.activeSelf);
        Assert.Equal(GameStates.IN_GAME, GameController.instance.gameState);

        // The loop goes on from seven players, so the next elimination comes 15 s later.
        Scene.run(14.5f);
        Assert.Equal(7, RoundTests.living().Count);
        Scene.run(1);
        // The second chance is offered only once, so the next loss goes straight to the result.
        Assert.True(me.isPlayerKilled() && !ui.secondPanel.activeSelf);
        Assert.Equal("You Lose!", ui.gameOverText.text);

        // Another completed rewarded ad grants nothing more.
        HZIncentivizedAd.Show();
        Assert.True(me.isPlayerKilled());
        Assert.Equal(GameStates.MAIN_MENU, GameController.instance.gameState);
    }

    [Fact]
    public void interstitialsWaitFor45sAfterStartAndAfterEachOne()
    {
        RoundTests.boot();
        var ui = UIController.instance;
        int shown = HZInterstitialAd.shownCount;
        // Counting simulated time from boot, round 0 ends at 15.5 s, too early for an
        // interstitial. After the 16 s wait, round 1 ends at 47 s, past 45 s, so one is shown.
        // Round 2 ends at 78.5 s, only 31.5 s after that one, so none is shown.
        for (int round = 0; round < 3; round++)
        {
            ui.playClicked();
            Scene.run(15.5f);
            ui.noThanksClicked();
            ui.gameOverContinueClicked();
            Assert.Equal(shown + (round == 1 ? 1 : 0), HZInterstitialAd.shownCount);
            shown = HZInterstitialAd.shownCount;
            Scene.run(16);
        }
    }
}
