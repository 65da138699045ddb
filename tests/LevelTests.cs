/*
 * Checks the first level in the order as the game scene builds it: the level number, the count of
 * obstacles, and the tag, colour and place of chosen cells. It also checks the large and moving
 * pieces, the finish line, the player's shape and colour, the background and the start texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void GameSceneBuildsTheFirstLevelOfTheOrder()
    {
        EnterGame();
        Assert.Equal("game", Host.scene);
        LevelGenerator level = GameManager.instance.levelGenerator;
        Assert.Equal("101", level.levelNumber);
        Assert.Equal(25, Obstacles.Length);
        // Row j sits (j - 1) steps below the top row, and column i sits (i - 7) steps from x = 0.
        // For example, cell (1, 1) is at x = -6 Step, and cell (7, 9) is 8 steps below the top.
        float top = 7 + 13 * Step;

        Obstacle enemy = Obstacles.Single(o => o.i == 1 && o.j == 1);
        Assert.Equal("Enemy", enemy.tag);
        Assert.Equal(Html("#ED5152"), enemy.GetComponent<SpriteRenderer>().color);
        Assert.Equal(-6 * Step, enemy.transform.position.x, 3);
        Assert.Equal(top, enemy.transform.position.y, 3);
        Assert.True(enemy.GetComponent<Collider2D>().enabled);

        Obstacle friend = Obstacles.Single(o => o.i == 7 && o.j == 9);
        Assert.Equal("Friend", friend.tag);
        Assert.Equal(0, friend.transform.position.x, 3);
        Assert.Equal(top - 8 * Step, friend.transform.position.y, 3);

        Obstacle large = Obstacles.Single(o => o.i == 3 && o.j == 7);
        // A large obstacle spans 2 plus one gap width.
        Assert.Equal(2 + level.gap_width, large.transform.localScale.x, 3);
        Obstacle moving = Obstacles.Single(o => o.i == 12 && o.j == 5);
        Assert.Equal("Trig", moving.transform.GetChild(0).tag);

        Assert.Equal(top + 4, level.finishLine.transform.position.y, 3);
        PlayerController player = GameManager.instance.playerController;
        Assert.Equal("shape1", player.spriteRenderer.sprite.name);
        Assert.Equal(Html("#FFEC54"), player.spriteRenderer.color);
        Assert.Equal(1, player.colorType);
        Assert.Equal(Html("#141414"), Camera.main.backgroundColor);
        Assert.Equal(Html("#141414"), level.gradientBG.material.values["_Color1"]);
        // Integer division: 2 * 13 / 3 is 26 / 3, which is 8.
        Assert.Equal(2 * 13 / 3, level.gradientBG.material.values["_Height"]);
        Assert.Equal("1", GameManager.instance.uiManager.txts.txt_lvlStart.text);
        Assert.Equal("STAGE 1", GameManager.instance.uiManager.txts.txt_welcome.text);
    }
}
