/*
 * Breadth-first path search on a grid of square cells whose bottom-left corner is the object's
 * position. A neighbour is open when a cell-sized box overlaps nothing on the walls layer. The
 * path lists the centres of the cells strictly between start and goal, then the exact target, and
 * it is empty when the goal is unreachable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaldaren {
	public class level : MonoBehaviour {
		[SerializeField] int _width = 16;
		[SerializeField] int _height = 10;
		[SerializeField] float _cellSize = 1f;

		int cellAt(Vector2 position) {
			Vector2 p = (position - (Vector2)transform.position) * (1f / _cellSize);
			// Cells are numbered row-major from the bottom-left: with width 16 and size 1, offset
			// (2.3,1.7) gives 1*16+2 = 18. Points off the grid give -1.
			return p.x < 0f || p.y < 0f || p.x >= _width || p.y >= _height ? -1 : (int)p.y * _width + (int)p.x;
		}

		Vector2 centreOf(int cell) => (Vector2)transform.position + new Vector2(cell % _width + 0.5f, cell / _width + 0.5f) * _cellSize;

		public List<Vector2> FindPath(Vector2 from, Vector2 to) {
			List<Vector2> path = new();
			int start = cellAt(from), goal = cellAt(to);
			Dictionary<int, int> cameFrom = new() { { start, start } };
			Queue<int> open = new(cameFrom.Keys);
			while(open.Count > 0) {
				int cell = open.Dequeue(), x = cell % _width;
				if(cell == goal) {
					for(path.Add(to); cameFrom[cell] != start; cell = cameFrom[cell]) {
						path.Insert(0, centreOf(cameFrom[cell]));
					}
					break;
				}
				foreach(int next in new[] { cell - _width, cell + _width, x > 0 ? cell - 1 : -1, x < _width - 1 ? cell + 1 : -1 }) {
					if(next >= 0 && next < _width * _height && !cameFrom.ContainsKey(next) && Physics2D.OverlapBox(centreOf(next), new Vector2(_cellSize, _cellSize), 0f, 1 << LayerMask.NameToLayer("walls")) == null) {
						cameFrom[next] = cell;
						open.Enqueue(next);
					}
				}
			}
			return path;
		}
	}
}
