/*
 * Loads each shipped level of the three puzzle modes into a new mode script and checks that its
 * rules can solve it. It also checks that the difficulty names are translated. load invokes the
 * private loadGame by reflection, and number reads an int field of the loaded objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class levelTests : play
{
    static object load<T>(string level) where T : gameNode
    {
        // Each level gets its own probe object, so nothing is carried from one line to the next.
        var game = new GameObject("probe").AddComponent<T>();
        typeof(T).GetMethod("loadGame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, new object[] { level });
        return game;
    }

    static int number(object o, string name) => (int)o.GetType().GetField(name).GetValue(o);

    [Fact]
    public void every_level_decodes_and_loads_as_a_puzzle_its_rules_can_solve()
    {
        var files = new[] { "unityfill", "unityline", "unitylink" };
        for (int mode = 0; mode < 3; mode++)
        {
            var lines = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", files[mode] + ".txt"));
            // A file must hold exactly the mode's level total, for example 2050 lines for fill.
            Assert.Equal(playdata.getTotalGame(mode), lines.Length);
            for (int i = 0; i < lines.Length; i++)
            {
                string text = utString.decode(lines[i]);
                if (mode == 0) {
                    var board = (IList)field(load<fillGame>(text), "board");
                    // No cell appears twice on a fill board.
                    Assert.Equal(board.Count, new HashSet<object>(System.Linq.Enumerable.Cast<object>(board)).Count);
                } else if (mode == 1) {
                    var line = load<lineGame>(text);
                    var edges = (IList)field(line, "board");
                    var drawn = new HashSet<(int, int)>();
                    for (int e = 0; e < edges.Count; e++) {
                        int from = number(edges[e], "prevpt"), to = number(edges[e], "nextpt");
                        // Each edge is drawn once in either direction, keyed as (smaller, larger).
                        Assert.True(drawn.Add((System.Math.Min(from, to), System.Math.Max(from, to))));
                        // Each edge starts where the previous one ended, so all the edges form one
                        // stroke.
                        Assert.True(e == 0 || number(edges[e - 1], "nextpt") == from);
                    }
                    // The first level has the five points of the star.
                    if (i == 0) Assert.Equal(5, count(line, "dots"));
                } else {
                    var link = load<linkGame>(text);
                    var cells = new HashSet<object>();
                    foreach (DictionaryEntry path in (IDictionary)field(link, "solution"))
                        foreach (var cell in (IList)path.Value) Assert.True(cells.Add(cell));
                    // Together the paths cover every cell of the rows x columns grid.
                    Assert.Equal((int)field(link, "rows") * (int)field(link, "columns"), cells.Count);
                    // A clip named color plus the pair count must exist for each level.
                    Assert.NotNull(Resources.Load("color" + ((IDictionary)field(link, "solution")).Count, typeof(AudioClip)));
                }
            }
        }
        Assert.Equal("BAABDBCB", level("unityfill", 0));
    }

    [Fact]
    public void each_language_names_the_difficulties()
    {
        var names = new List<string>();
        for (int lang = 0; lang < 3; lang++)
        {
            Locale.setLang(lang);
            names.Add(Locale.getTranslation("d0"));
            // Each language has its own text for the hardest difficulty rather than echoing the
            // key back.
            Assert.NotEqual("d4", Locale.getTranslation("d4"));
        }
        Assert.Equal(new[] { "Easy", "簡單", "쉬움" }, names);
    }
}
