using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class blockTests : play
{
    [Fact]
    public void placing_a_shape_that_fills_a_row_clears_it_and_scores_the_cells_plus_ten()
    {
        open("game2");
        var board = find<gameBoard>();
        board.loadBoard();
        Assert.Equal(5, board.place(board.createCertainShape(16, 0), new intPoint(0, 2)).row);
        var placed = board.place(board.createCertainShape(3, 1), new intPoint(0, 6));
        Assert.Equal(new intPoint(3, 1), placed);
        Assert.Equal(5 + 3 + 10, board.myscore);
        Assert.True(board.canPlace(board.getShaoe(16), new intPoint(0, 2)));
    }
}
