using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// Writes the three level files into the folder given: line i is level i of the mode (the easier difficulties'
// levels first, as playdata.getTotal counts them), each the level text in Base64 (UTF-8) that utString.decode undoes.
// A fixed seed makes level N the same on every build; boards grow with the difficulty.
public static class levelgen
{
    static readonly int[] dr = { 0, 1, 0, -1 }, dc = { 1, 0, -1, 0 };   // fill's directions A right, B up, C left, D down

    public static void Main(string[] args)
    {
        Directory.CreateDirectory(args[0]);
        write(Path.Combine(args[0], "unityfill.txt"), new[] { 500, 500, 500, 500, 50 }, fill, "BAABDBCB");
        write(Path.Combine(args[0], "unityline.txt"), new[] { 240, 240, 240, 240, 240 }, line, "(1:2)(0:1)(2:1)(0:0)(2:0)*1-4=4-3=3-2=2-5=5-1");
        write(Path.Combine(args[0], "unitylink.txt"), new[] { 250, 400, 400, 400, 400 }, link, null);
    }

    static void write(string file, int[] totals, Func<Random, int, string> make, string first)
    {
        var random = new Random(20190 + totals[1]);
        var lines = new List<string>();
        for (int diff = 0; diff < totals.Length; diff++)
        {
            for (int game = 0; game < totals[diff]; game++)
            {
                string level = lines.Count == 0 && first != null ? first : make(random, diff);
                lines.Add(Convert.ToBase64String(Encoding.UTF8.GetBytes(level)));
            }
        }
        File.WriteAllText(file, string.Join("\n", lines));
    }

    // a path through every cell of a rows x cols board: a snake reshaped by random backbite moves
    static List<(int row, int col)> hamiltonPath(Random random, int rows, int cols)
    {
        var path = new List<(int row, int col)>();
        for (int r = 0; r < rows; r++)
            for (int c = 0; c < cols; c++)
                path.Add((r, r % 2 == 0 ? c : cols - 1 - c));
        for (int move = 0; move < rows * cols * 20; move++)
        {
            if (random.Next(2) == 0) path.Reverse();
            var end = path[0];
            int d = random.Next(4);
            var next = (row: end.row + dr[d], col: end.col + dc[d]);
            if (next.row < 0 || next.row >= rows || next.col < 0 || next.col >= cols) continue;
            int at = path.IndexOf(next);
            if (at <= 1) continue;
            path.Reverse(0, at);   // join the end to next, cut next from its predecessor
        }
        return path;
    }

    // start cell, then (direction, steps) pairs
    static string fill(Random random, int diff)
    {
        var path = hamiltonPath(random, 3 + diff, 3 + diff + random.Next(2));
        var text = new StringBuilder();
        text.Append((char)('A' + path[0].row)).Append((char)('A' + path[0].col));
        for (int i = 1; i < path.Count;)
        {
            int d = Array.FindIndex(new[] { 0, 1, 2, 3 }, k => path[i].row - path[i - 1].row == dr[k] && path[i].col - path[i - 1].col == dc[k]);
            int steps = 0;
            while (i < path.Count && path[i].row - path[i - 1].row == dr[d] && path[i].col - path[i - 1].col == dc[d]) { steps++; i++; }
            text.Append((char)('A' + d)).Append((char)('A' + steps));
        }
        return text.ToString();
    }

    // points (column:row), then the edges of one random walk between neighbouring points: a stroke draws them all
    static string line(Random random, int diff)
    {
        int cols = 3 + diff / 2, rows = 3 + (diff + 1) / 2, least = 5 + diff * 3;
        while (true)
        {
            var points = new List<(int col, int row)>();
            var edges = new List<(int from, int to)>();
            var at = (col: random.Next(cols), row: random.Next(rows));
            points.Add(at);
            while (edges.Count < least + random.Next(4))
            {
                var options = new List<(int col, int row)>();
                for (int c = at.col - 1; c <= at.col + 1; c++)
                    for (int r = at.row - 1; r <= at.row + 1; r++)
                    {
                        if (c < 0 || r < 0 || c >= cols || r >= rows || (c == at.col && r == at.row)) continue;
                        int a = points.IndexOf(at), b = points.IndexOf((c, r));
                        if (b < 0 || !edges.Contains((a, b)) && !edges.Contains((b, a))) options.Add((c, r));
                    }
                if (options.Count == 0) break;
                var next = options[random.Next(options.Count)];
                if (!points.Contains(next)) points.Add(next);
                edges.Add((points.IndexOf(at), points.IndexOf(next)));
                at = next;
            }
            if (edges.Count < least) continue;
            var text = new StringBuilder();
            foreach (var p in points) text.Append('(').Append(p.col).Append(':').Append(p.row).Append(')');
            text.Append('*').Append(string.Join("=", edges.ConvertAll(e => (e.from + 1) + "-" + (e.to + 1))));
            return text.ToString();
        }
    }

    // a path through the whole board cut into pieces of three cells or more: each piece joins one numbered pair
    static string link(Random random, int diff)
    {
        int size = 4 + diff;
        var path = hamiltonPath(random, size, size);
        int pairs = Math.Min(10, 3 + diff + random.Next(2));
        var cuts = new List<int> { 0, path.Count };
        while (cuts.Count < pairs + 1)
        {
            int cut = 3 + random.Next(path.Count - 5);
            if (cuts.TrueForAll(c => Math.Abs(c - cut) >= 3)) cuts.Add(cut);
        }
        cuts.Sort();
        var pieces = new List<string>();
        for (int i = 1; i < cuts.Count; i++)
        {
            var piece = new StringBuilder();
            for (int k = cuts[i - 1]; k < cuts[i]; k++) piece.Append((char)('A' + path[k].row)).Append((char)('A' + path[k].col));
            pieces.Add(piece.ToString());
        }
        return string.Join("#", pieces);
    }
}
