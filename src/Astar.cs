using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2.Astar
{
	/// <summary>
	/// The walkable cells of one room for path finding: the room's open cells (its final wall
	/// vectors), in cell coordinates. The cell set never changes after construction, so path jobs
	/// can read it from worker threads; DungeonRoom only replaces a grid once JobsInProgress is 0.
	/// </summary>
	public class Grid
	{
		private readonly HashSet<Vector2> openCells;
		private int jobsInProgress;

		public Grid(Dictionary<Vector2, Vector2> roomOpenCells)
		{
			openCells = new HashSet<Vector2>(roomOpenCells.Keys);
		}

		public int JobsInProgress { get { return System.Threading.Volatile.Read(ref jobsInProgress); } }
		internal void OnJobStarted() { System.Threading.Interlocked.Increment(ref jobsInProgress); }
		internal void OnJobFinished() { System.Threading.Interlocked.Decrement(ref jobsInProgress); }

		/// <summary>
		/// The open cell nearest to a cell, or the cell itself when it is open; false for an empty
		/// grid.
		/// </summary>
		public bool TryGetNearestOpenCell(Vector2 cell, out Vector2 nearest)
		{
			nearest = cell;
			if(openCells.Contains(cell))
				return true;

			float best = float.MaxValue;
			foreach(Vector2 open in openCells)
			{
				float distance = (open - cell).sqrMagnitude;
				if(distance < best)
				{
					best = distance;
					nearest = open;
				}
			}
			return best < float.MaxValue;
		}

		/// <summary>
		/// A* over the open cells with 8 neighbours; a diagonal step needs both cells beside it open,
		/// so paths never cut a block's corner. Start and goal are moved to their nearest open cells.
		/// Returns the cells from start to goal, both included, or an empty list when the goal cannot
		/// be reached.
		/// </summary>
		public List<Vector2> FindPath(Vector2 startCell, Vector2 goalCell)
		{
			var path = new List<Vector2>();
			if(!TryGetNearestOpenCell(startCell, out Vector2 start) || !TryGetNearestOpenCell(goalCell, out Vector2 goal))
				return path;

			var cameFrom = new Dictionary<Vector2, Vector2>();
			var costSoFar = new Dictionary<Vector2, float> { [start] = 0f };
			var closed = new HashSet<Vector2>();
			var open = new PriorityQueue<Vector2, float>();
			open.Enqueue(start, Heuristic(start, goal));

			while(open.Count > 0)
			{
				Vector2 current = open.Dequeue();
				if(current == goal)
				{
					for(Vector2 cell = goal; ; cell = cameFrom[cell])
					{
						path.Add(cell);
						if(cell == start)
							break;
					}
					path.Reverse();
					return path;
				}
				// A cell can be queued more than once; only its cheapest entry is expanded.
				if(!closed.Add(current))
					continue;

				float currentCost = costSoFar[current];
				for(int dx = -1; dx <= 1; dx++)
				{
					for(int dy = -1; dy <= 1; dy++)
					{
						if(dx == 0 && dy == 0)
							continue;
						Vector2 next = new Vector2(current.x + dx, current.y + dy);
						if(!openCells.Contains(next) || closed.Contains(next))
							continue;
						bool diagonal = dx != 0 && dy != 0;
						if(diagonal && (!openCells.Contains(new Vector2(current.x + dx, current.y)) || !openCells.Contains(new Vector2(current.x, current.y + dy))))
							continue;

						float newCost = currentCost + (diagonal ? 1.41421356f : 1f);
						if(costSoFar.TryGetValue(next, out float oldCost) && oldCost <= newCost)
							continue;
						costSoFar[next] = newCost;
						cameFrom[next] = current;
						open.Enqueue(next, newCost + Heuristic(next, goal));
					}
				}
			}
			return path;
		}

		/// <summary>
		/// Octile distance: exact for a free 8-neighbour grid, so A* stays optimal.
		/// </summary>
		private static float Heuristic(Vector2 a, Vector2 b)
		{
			float dx = Mathf.Abs(a.x - b.x);
			float dy = Mathf.Abs(a.y - b.y);
			return Mathf.Max(dx, dy) + 0.41421356f * Mathf.Min(dx, dy);
		}
	}

	/// <summary>
	/// One creature's path request. StartJob_GetBestPath runs the search on a worker thread; the
	/// creature polls IsDone each frame, which moves the finished path into bestPath on the main
	/// thread, then walks bestPath node by node through GetNodeWorldPosition.
	/// </summary>
	public class Job_GetBestPath
	{
		/// <summary>
		/// Cells from the creature's cell to the goal cell; empty while a job runs or when no path
		/// exists. The creature clears it when it arrives.
		/// </summary>
		public List<Vector2> bestPath = new List<Vector2>();

		private sealed class Request
		{
			public List<Vector2> result;
			public volatile bool finished;
		}

		private Request pending;
		private Vector2 startCell;

		/// <summary>
		/// Starts a search from startCell to goalCell on the grid and sets waitingForJob. A request
		/// made while another is running replaces it; the older result is dropped. Without a grid
		/// the job is done at once with no path.
		/// </summary>
		public void StartJob_GetBestPath(Grid grid, Vector2 newStartCell, Vector2 goalCell, out bool waitingForJob)
		{
			bestPath.Clear();
			startCell = newStartCell;
			waitingForJob = true;

			var request = new Request();
			pending = request;
			if(grid == null)
			{
				request.result = new List<Vector2>();
				request.finished = true;
				return;
			}

			grid.OnJobStarted();
			System.Threading.ThreadPool.QueueUserWorkItem(_ =>
			{
				try { request.result = grid.FindPath(newStartCell, goalCell); }
				catch(System.Exception e) { request.result = new List<Vector2>(); Debug.LogError("ERROR: Job_GetBestPath: " + e.Message); }
				finally
				{
					request.finished = true;
					grid.OnJobFinished();
				}
			});
		}

		public bool IsDone
		{
			get
			{
				if(pending == null)
					return true;
				if(!pending.finished)
					return false;

				bestPath.Clear();
				bestPath.AddRange(pending.result);
				pending = null;
				return true;
			}
		}

		/// <summary>
		/// World position of a path node (cells are DungeonRoom.Scale units apart). The index is
		/// clamped to the path; with no path it is the cell the search started from.
		/// </summary>
		public Vector2 GetNodeWorldPosition(int index)
		{
			Vector2 cell;
			if(bestPath.Count == 0)
				cell = startCell;
			else
				cell = bestPath[Mathf.Clamp(index, 0, bestPath.Count - 1)];
			return cell * DungeonRoom.Scale;
		}
	}
}
