using System;
using UnityEngine;
using Quarafen.Pikachu.View;

namespace Quarafen.Pikachu.Model
{
	/// <summary>
	/// The board. mapArray holds each cell's kind by [row, column], 0 for an empty cell, with a
	/// ring of empty cells around the tiles. Points are given as (x, y) = (column, row).
	/// </summary>
	public class Map
	{
		const int TOTAL_TYPE = 8;
		static readonly System.Random random = new System.Random ();

		public int[,] mapArray;
		public Block[,] mapBlockArray;
		public int minRoadPoint = 10000;
		// Start, two corners and end of the shortest road found.
		public int[] roadPoint = new int[8];
		public int[] hintRoadPoint = new int[4];
		int levelType;

		public void Init (int levelType, int totalRow, int totalColumn)
		{
			if (mapBlockArray != null) {
				foreach (Block b in mapBlockArray) {
					if (b != null) {
						b.gameObject.Recycle ();
					}
				}
			}
			this.levelType = levelType;
			minRoadPoint = 10000;
			mapArray = new int[totalRow + 2, totalColumn + 2];
			mapBlockArray = new Block[totalRow + 2, totalColumn + 2];

			int count = totalRow * totalColumn;
			int[] kinds = new int[count];
			for (int i = 0; i < count; i++) {
				kinds [i] = i / 2 % TOTAL_TYPE + 1;
			}
			for (int i = count - 1; i >= 0; i--) {
				int j = random.Next (i + 1);
				mapArray [i / totalColumn + 1, i % totalColumn + 1] = kinds [j];
				kinds [j] = kinds [i];
			}
		}

		public void Draw (GameObject parent)
		{
			for (int r = 0; r < mapArray.GetLength (0); r++) {
				for (int c = 0; c < mapArray.GetLength (1); c++) {
					if (mapArray [r, c] != 0) {
						Block b = new GameObject ("Block").AddComponent<Block> ();
						b.transform.parent = parent.transform;
						b.type = mapArray [r, c];
						b.row = r;
						b.column = c;
						b.RefreshPosition ();
						mapBlockArray [r, c] = b;
					}
				}
			}
		}

		public bool PointCheck (int x1, int y1, int x2, int y2, bool isSetRoad)
		{
			int kind = mapArray [y1, x1];
			if ((x1 == x2 && y1 == y2) || kind == 0 || kind != mapArray [y2, x2]) {
				return false;
			}
			// The two ends are lifted off the board while the roads between them are tried.
			mapArray [y1, x1] = mapArray [y2, x2] = 0;
			bool found = false;
			int columns = mapArray.GetLength (1);
			for (int i = 0; i < columns + mapArray.GetLength (0); i++) {
				// The road turns in column i, or in row i - columns.
				int[] road = i < columns
					? new int[] { x1, y1, i, y1, i, y2, x2, y2 }
					: new int[] { x1, y1, x1, i - columns, x2, i - columns, x2, y2 };
				int a = Segment (road, 0), b = Segment (road, 2), c = Segment (road, 4);
				if (a >= 0 && b >= 0 && c >= 0) {
					found = true;
					if (!isSetRoad) {
						break;
					}
					if (a + b + c < minRoadPoint) {
						minRoadPoint = a + b + c;
						roadPoint = road;
					}
				}
			}
			mapArray [y1, x1] = mapArray [y2, x2] = kind;
			return found;
		}

		// Length of the straight piece from road [k], road [k + 1] to the next point, or -1 when a
		// tile stands on it.
		int Segment (int[] road, int k)
		{
			int x = road [k], y = road [k + 1];
			for (int length = 0; ; length++) {
				if (mapArray [y, x] != 0) {
					return -1;
				}
				if (x == road [k + 2] && y == road [k + 3]) {
					return length;
				}
				x += Math.Sign (road [k + 2] - x);
				y += Math.Sign (road [k + 3] - y);
			}
		}

		public bool hasRoad ()
		{
			int columns = mapArray.GetLength (1), cells = mapArray.Length;
			for (int i = 0; i < cells; i++) {
				for (int j = i + 1; j < cells; j++) {
					if (PointCheck (i % columns, i / columns, j % columns, j / columns, false)) {
						hintRoadPoint = new int[] { i % columns, i / columns, j % columns, j / columns };
						return true;
					}
				}
			}
			return false;
		}

		public bool FinishedMap ()
		{
			foreach (int kind in mapArray) {
				if (kind != 0) {
					return false;
				}
			}
			return true;
		}

		public void ArrangeMap ()
		{
			if (levelType == 0) {
				return;
			}
			bool vertical = levelType <= 2;
			int step = levelType == 1 || levelType == 4 ? -1 : 1;
			int lines = mapArray.GetLength (vertical ? 1 : 0) - 2, length = mapArray.GetLength (vertical ? 0 : 1) - 2;
			for (int line = 1; line <= lines; line++) {
				// Tiles are packed from the side they slide to, each into the next free cell.
				int to = step < 0 ? length : 1;
				for (int from = to; from >= 1 && from <= length; from += step) {
					int r = vertical ? from : line, c = vertical ? line : from;
					if (mapArray [r, c] == 0) {
						mapBlockArray [r, c] = null;
						continue;
					}
					int tr = vertical ? to : line, tc = vertical ? line : to;
					to += step;
					if (tr != r || tc != c) {
						Block b = mapBlockArray [tr, tc] = mapBlockArray [r, c];
						mapArray [tr, tc] = mapArray [r, c];
						mapArray [r, c] = 0;
						mapBlockArray [r, c] = null;
						b.row = tr;
						b.column = tc;
						b.RefreshPosition ();
					}
				}
			}
		}
	}
}
