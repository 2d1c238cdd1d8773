using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Plinko
{
    /// <summary>
    /// Searches a route across the nail grid with an A*-style open/closed list and builds the nail
    /// lookup dictionary shared through the model.
    /// </summary>
    public class NailPathfinder : Binder
    {
        /// <summary>
        /// Inclusive lower bound of the random cost added to each new node's H. Range(min, max+1)
        /// makes RandomHMax inclusive too, so with 0 and 3 each node gets 0 to 3 extra.
        /// </summary>
        public int RandomHMin;
        public int RandomHMax = 3; // Add a random heuristic cost for pathfinding, if lower, it's closer to straight path

        private List<PathFinderNode> openList = new List<PathFinderNode>();
        private List<PathFinderNode> closedList = new List<PathFinderNode>();

        protected override void Awake()
        {
            base.Awake();

            // Every child must carry a Nail component. A child without one leaves a null entry,
            // and reading its Position below throws.
            var cc = transform.childCount;
            var cs = new Nail[cc];
            
            // Cache our children
            for (int i = 0; i < cc; i++)
            {
                cs[i] = transform.GetChild(i).GetComponent<Nail>();
            }

            // Create our quick lookup dictionary
            var dict = new Dictionary<Vector2Int, Nail>(cs.Length);
            foreach (var nail in cs)
            {
                // Dictionary.Add throws on a repeated key, so two nails sharing a grid position
                // stop Awake here.
                dict.Add(nail.Position, nail);
            }

            // Published through the model so other components can look a nail up by grid position.
            Model.Set("NailDictionary", dict);
        }

        /// <summary>
        /// Returns the path as PathItems starting with the start nail, or an empty array when the
        /// end cannot be reached. The lists are fields and are cleared here, so calls must not
        /// overlap.
        /// </summary>
        public PathItem[] FindPath(Nail start, Nail end)
        {
            PathFinderNode curNode = null;
            int pathLength = 0;
            openList.Clear();
            closedList.Clear();

            // Add start node to the open list
            openList.Add(new PathFinderNode 
            {
                Nail = start,
                Pos = start.Position,
                Parent = null
            });

            int nodesVisited = 0;

            while (openList.Count > 0)
            {
                // Linear scan for the lowest F. Ties go to the earliest added node, because First
                // returns the first match.
                int lowest = openList.Min(l => l.F);
                curNode = openList.First(l => l.F == lowest);

                closedList.Add(curNode);
                nodesVisited++;

                // If current node is our target node, you found the path, so return it
                if (curNode.Pos == end.Position)
                {
                    // Success is judged by grid position alone, not by nail reference.
                    print("Path Found! nodesVisited: " + nodesVisited);
                    return OrderPathFromLastNode(curNode);
                }

                openList.Remove(curNode);

                var nearNails = GetLegalNearPoints(curNode.Nail, end);
                // G is the count of expanded nodes, not the depth of this node. Every child
                // created in one iteration therefore shares the same G, which grows with search
                // effort.
                pathLength++;
                foreach (var nearNail in nearNails)
                {
                    // Skip nearNail if it's already visited
                    if (closedList.Exists(l => l.Pos == nearNail.Pos))
                        continue;

                    // If we haven't visited this nail, add it to the open list
                    if (!openList.Exists(l => l.Pos == nearNail.Pos))
                    {
                        // Compute the heuristic score of current node
                        nearNail.G = pathLength;
                        
                        // H already holds the direction hint from GetLegalNearPoints, so += stacks
                        // it. Example: a Right step 2 columns and 3 rows from the target with a
                        // random 1 gives 4 + 5 + 1 = 10.
                        nearNail.H += ComputeHScore(
                            nearNail.Pos.x,
                            nearNail.Pos.y,
                            end.Position.x,
                            end.Position.y) + 
                            UnityEngine.Random.Range(RandomHMin, RandomHMax + 1); // Add a random guidance to make the path choice more random

                        // Parent is set only when a node is first queued or improved, and the path
                        // is rebuilt from it.
                        nearNail.F = nearNail.G + nearNail.H;
                        nearNail.Parent = curNode;

                        // Add the child node to the open list
                        openList.Add(nearNail);
                    }
                    // We're already visited this node, so check if it's usefull or not
                    else if (pathLength + nearNail.H < nearNail.F)
                    {
                        // Only reached for a fresh node object whose H is still the direction hint
                        // alone, so this comparison runs against an uninitialised F of 0 and
                        // rarely passes.
                        nearNail.G = pathLength;
                        nearNail.F = nearNail.G + nearNail.H;
                        nearNail.Parent = curNode;
                    }
                }
            }

            // If we reached here, there's no path to the target,
            // so, open list will (be empty) and closed list will have EndNodes that can't reach the target
            Log.Info($"Path from {start.name} -> {end.name} is NOT Found! nodesVisited: {nodesVisited}");
            // An empty array means no route. The caller must handle it, because PlinkoBall indexes
            // path[0].
            return new PathItem[0];
        }

        /// <summary>
        /// Manhattan distance. Example: from (1,2) to (4,6) the score is 3 + 4 = 7.
        /// </summary>
        private static int ComputeHScore(int x, int y, int targetX, int targetY)
        {
            return Mathf.Abs(targetX - x) + Mathf.Abs(targetY - y);
        }

        // Iterate over each node and populate a stack. 
        // Then return results as an array.
        private static PathItem[] OrderPathFromLastNode(PathFinderNode endNode)
        {
            var path = new Stack<PathItem>();
            var currentNode = endNode;
            while (currentNode.Parent != null)
            {
                // Each step pushes the parent's PathItem in the direction this node was reached,
                // so the pushed item carries that direction and its target. First throws if the
                // parent has no neighbour in that direction.
                path.Push(currentNode.Parent.Nail.Near.First(x => x.Dir == currentNode.NextDir));
                currentNode = currentNode.Parent;
            }

            // The start nail goes on last, so it pops first. Its Dir is left at default, which is
            // why callers read directions from index 1 on.
            path.Push(new PathItem
            {
                Nail = currentNode.Nail,
                GridPos = currentNode.Nail.Position
            });
            
            // Stack.ToArray returns items in pop order, giving start → end.
            return path.ToArray();
        }

        /// <summary>
        /// Builds fresh nodes for each allowed neighbour. Upward moves, blocked and Out moves are
        /// never allowed, and Win moves only toward the target.
        /// </summary>
        private static PathFinderNode[] GetLegalNearPoints(Nail source, Nail end)
        {
            // Get all "next" nails that don't break any rules
            IEnumerable<PathItem> nearPaths = source.Near.Where(x => 
                x.Type != PathItem.Types.CantMove &&
                x.Type != PathItem.Types.Out &&
                x.Dir != PathItem.Dirs.TopLeft &&
                x.Dir != PathItem.Dirs.TopRight &&
                // A Win item can only be used when it leads to the target nail
                (x.Type != PathItem.Types.Win || x.Nail == end)
                );

            // We can't go down on the same level as we started at
            if (source.Position.y == end.Position.y)
            {
                // Once on the target's row, the search may only slide sideways, so it cannot drop
                // below and come back up.
                nearPaths = nearPaths.Where(x => 
                    x.Dir != PathItem.Dirs.BottomLeft && x.Dir != PathItem.Dirs.BottomRight
                );
            }

            var result = nearPaths.ToArray();
            
            var arr = new PathFinderNode[result.Length];
            for(int i = 0; i < arr.Length; ++i) 
            {
                arr[i] = new();
                arr[i].NextDir = result[i].Dir;
                arr[i].Pos = result[i].GridPos;

                // Nail may remain null for items that carry no nail.
                if (result[i].Nail != null)
                {
                    arr[i].Nail = result[i].Nail;
                }

                // We use these as an additional hints that it's better to go towards sideways or downwards
                arr[i].H = arr[i].NextDir switch
                {
                    PathItem.Dirs.Right => 4,
                    PathItem.Dirs.Left => 4,
                    PathItem.Dirs.TopLeft => 8,
                    PathItem.Dirs.TopRight => 8,
                    _ => 0,
                };
            }

            return arr;
        }

        // Internal class, but only be created by NailathFinder to be used for A* algorithm.
        // Each object includes extra values for calculating. (F, G, H) values
        internal class PathFinderNode
        {
            // Reference to which PathItems (nail + next direction) will be taken as the next step in the path
            public Nail Nail;
            /// <summary>
            /// Grid position, used as the identity for both open and closed list checks.
            /// </summary>
            public Vector2Int Pos;

            // Reference to the parent Node, so you can get the path by the final node
            public PathFinderNode Parent;

            // Computed costs for our pathfind algorithm
            public PathItem.Dirs NextDir;
            public int F;   // F = G + H only used for pathfind algorithm
            public int G;   // Distance from start Node
            public int H;   // Huristic distance from target Node (Manhattan distance formula)
        }
    }
}
