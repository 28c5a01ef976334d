/*
 * Checks Map's road search and sliding on small boards. Board reads one string per row, a digit as
 * a tile's kind and a dot as an empty cell; points are given as column, then row.
 */
using UnityEngine;
using Quarafen.Pikachu.Model;
using Quarafen.Pikachu.View;
using Xunit;

public class MapTests
{
	static Map Board (params string[] rows)
	{
		Map map = new Map { mapArray = new int[rows.Length, rows [0].Length] };
		for (int r = 0; r < rows.Length; r++) {
			for (int c = 0; c < rows [r].Length; c++) {
				map.mapArray [r, c] = rows [r] [c] == '.' ? 0 : rows [r] [c] - '0';
			}
		}
		return map;
	}

	[Fact]
	public void RoadsHaveAtMostTwoTurnsOverEmptyCells ()
	{
		Assert.True (Board ("22222", "21.12", "22222").PointCheck (1, 1, 3, 1, false));
		Assert.True (Board ("2222", "21.2", "22.2", "2212", "2222").PointCheck (1, 1, 2, 3, false));
		Assert.True (Board ("22222", "21.22", "22.22", "22.12", "22222").PointCheck (1, 1, 3, 3, false));
		// The 2s wall the 1s in, so the road leaves through the empty top row.
		Assert.True (Board (".....", ".121.", ".222.", ".....").PointCheck (1, 1, 3, 1, false));
		// It would need three turns.
		Assert.False (Board ("22222", "21.22", "22..2", "22212", "22222").PointCheck (1, 1, 3, 3, false));
		Assert.False (Board ("22222", "21212", "22222").PointCheck (1, 1, 3, 1, false));
		Assert.False (Board ("....", ".13.", "....").PointCheck (1, 1, 2, 1, false));
		Assert.False (Board ("....", ".11.", "....").PointCheck (1, 1, 1, 1, false));
	}

	[Fact]
	public void SetRoadKeepsTheShortestRoad ()
	{
		Map map = Board ("......", ".1..1.", "......");
		Assert.True (map.PointCheck (1, 1, 4, 1, true));
		// Turning in column 0 costs 1 + 0 + 4 = 5, and turning in column 1 costs 0 + 0 + 3; later
		// roads of equal length do not replace it.
		Assert.Equal (3, map.minRoadPoint);
		Assert.Equal (new[] { 1, 1, 1, 1, 1, 1, 4, 1 }, map.roadPoint);

		map = Board (".....", ".121.", ".222.", ".....");
		Assert.True (map.PointCheck (1, 1, 3, 1, true));
		// The only open road runs over the top ring: 1 + 2 + 1 = 4 steps.
		Assert.Equal (new[] { 1, 1, 1, 0, 3, 0, 3, 1 }, map.roadPoint);
	}

	[Fact]
	public void HasRoadFindsAJoinablePairOrNone ()
	{
		Map map = Board (".....", ".121.", ".222.", ".....");
		Assert.True (map.hasRoad ());
		Assert.Equal (new[] { 1, 1, 3, 1 }, map.hintRoadPoint);
		// As on a checkerboard, every road with at most two turns meets a tile of the other kind.
		Assert.False (Board ("....", ".12.", ".21.", "....").hasRoad ());
	}

	[Theory]
	[InlineData (1, 1, 2)]
	[InlineData (2, 3, 2)]
	[InlineData (3, 2, 3)]
	[InlineData (4, 2, 1)]
	public void ArrangeMapSlidesTheNextTileIntoTheGap (int levelType, int fromRow, int fromColumn)
	{
		Map map = new Map ();
		map.Init (levelType, 3, 3);
		map.Draw (new GameObject ("Map"));
		Block moved = map.mapBlockArray [fromRow, fromColumn];
		// Only the kind is cleared. Type 1 packs towards row 3, so the tile from row 1 fills the
		// gap; types 2, 3 and 4 pull from row 3, column 3 and column 1.
		map.mapArray [2, 2] = 0;
		map.ArrangeMap ();
		Assert.Same (moved, map.mapBlockArray [2, 2]);
		Assert.Equal ((moved.type, 2, 2), (map.mapArray [2, 2], moved.row, moved.column));
		Assert.Equal (0, map.mapArray [fromRow, fromColumn]);
		Assert.Null (map.mapBlockArray [fromRow, fromColumn]);
	}
}
