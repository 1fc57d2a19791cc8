/*
 * Builds the level builder scene with Program.Builder and checks, after one step, the join labels
 * and when they hide, the help text on hover, the element markers and the board's materials. Each
 * test starts from the empty scene that SceneTest makes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuilderTests : SceneTest
{
    [Fact]
    public void WaypointsLabelTheirNumbers()
    {
        Program.Builder();
        Run(0.02f);
        Assert.Equal(new[] { "1", "2", "3" }, GUI.drawn.Select(d => d.text));
        Vector3 screen = Camera.main.WorldToScreenPoint(GameObject.Find("join2").transform.position);
        // join2 at (10, 0, 2) under the camera at (10, 30, 0) maps to (400, 320), so the label
        // lands at x 394 and y 600 - 320 + 8 = 288, with screen y flipped for GUI.
        Assert.Equal(screen.x - 6, GUI.drawn[1].rect.x);
        Assert.Equal(Screen.height - screen.y + 8, GUI.drawn[1].rect.y);
    }

    /// <summary>
    /// Each of an open save dialog, help turned on, or a save status of 1 hides every label.
    /// </summary>
    [Theory]
    [InlineData(true, false, 0)]
    [InlineData(false, true, 0)]
    [InlineData(false, false, 1)]
    public void LabelsHideBehindDialogsAndSaves(bool saveDialog, bool help, int saveStatus)
    {
        LevelBuilderLogic builder = Program.Builder();
        ((LevelBuilderGUI)GameObject.Find("_LevelBuilderGUI").GetComponent("LevelBuilderGUI")).showSaveDialog = saveDialog;
        builder.help = help;
        builder.numSaveStatus = saveStatus;
        Run(0.02f);
        Assert.Empty(GUI.drawn);
    }

    [Fact]
    public void HoveringAJoinSetsTheHelpText()
    {
        LevelBuilderLogic builder = Program.Builder();
        Run(0.02f);
        var join = (WaypointHelp)GameObject.Find("join1").GetComponent("WaypointHelp");
        join.OnMouseOver();
        Assert.Equal("CLICK to move this circuit join", builder.helpTextMessage);
        builder.myNewItem = GameObject.Find("element").transform;
        join.OnMouseOver();
        Assert.Equal("You can't place this component here", builder.helpTextMessage);
    }

    [Fact]
    public void MapElementStartsWithItsMarkersHidden()
    {
        Program.Builder();
        var element = (mapElement)GameObject.Find("element").GetComponent("mapElement");
        Run(0.02f);
        Assert.False(element.mySelectionGood.gameObject.active);
        Assert.False(element.mySelectionBad.gameObject.active);
    }

    [Fact]
    public void BoardSwapsItsMaterialByColour()
    {
        GameObject board = Program.Make("board", new Vector3());
        Renderer renderer = board.AddComponent<Renderer>();
        GameBoardHelp help = board.AddComponent<GameBoardHelp>();
        help.matBlue = new Material();
        help.matRed = new Material();
        help.matGreen = new Material();
        var expected = new[] { help.matBlue, help.matRed, help.matGreen, help.matBlue, help.matBlue };
        // Colours 0, 1 and 2 give blue, red and green; 3 gives blue, and -1 leaves blue in place.
        int[] colours = { 0, 1, 2, 3, -1 };
        for (int i = 0; i < colours.Length; i++)
        {
            help.swapMaterial(colours[i]);
            Assert.Same(expected[i], renderer.material);
        }
    }
}
