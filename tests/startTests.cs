using System.IO;
using Xunit;

public class startTests : play
{
    [Fact]
    public void the_tour_opens_every_scene_and_popup()
    {
        string shown = "";
        // Each line of tour.txt from the test output directory is run through host.run unless it
        // is empty or starts with '#', and the returned text is appended in order.
        foreach (var line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tour.txt")))
            if (line.Length > 0 && line[0] != '#') shown += host.run(line);
        // Each fragment only needs to appear somewhere in the combined output, so these checks
        // ignore order and repeats.
        foreach (var expected in new[] { "--- start ---", "text \"Level clear\"", "text \"Settings\"", "text \"Could not reach the leaderboard.",
            "--- level ---", "text \"Master\"", "text \"1\"", "--- game1 ---", "text \"3\"", "button next", "--- game2 ---", "text \"Pause\"" })
            Assert.Contains(expected, shown);
        // The ending is matched exactly, including coordinates and the final newline.
        Assert.EndsWith("text \"1010!\" (621, 1854)\ntext \"Best 0\" (621, 1724)\ntext \"Play\" (621, 604)\nbutton prev (61, 1240)\nbutton next (1181, 1240)\nbutton leaderboard (221, 254)\nbutton stats (621, 254)\nbutton settings (1021, 254)\n", shown);
    }
}
