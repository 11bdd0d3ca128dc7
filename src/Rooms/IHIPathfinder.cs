/*
 * Finds the next step of a walk across a room grid with an A* search. ApplyCollisionMap must run
 * before Path, because Path locks on the stored collision map. Path seeds a per-call
 * IHIPathfinderValues with the start node, then repeatedly pops the lowest-F node with Move and
 * opens its eight neighbours with Add until it pops the goal. It then follows parent links back
 * and returns only the first tile after the start, or an empty array when no route exists. Tile
 * flags in the values object mark tiles as unseen (0), open (1) or closed (2).
 */
using System;

namespace Chop.Game.Rooms {
    public class IHIPathfinder {
        /// <summary>
        /// In a collision map cell, 0 blocks the tile unless its square state is neither Closed nor
        /// User, and 2 can be entered only as the destination.
        /// </summary>
        byte[,] CollisionMap = null;
        float[,] Height = null;
        SquareState[,] SquareMap = null;

        /// <summary>
        /// A step may climb at most MinJump (1.2) and drop at most MaxJump (3.0) in height.
        /// </summary>
        public float MinJump = 1.2f;
        public float MaxJump = 3.0f;

        public void ApplyCollisionMap(byte[,] Map, float[,] height, SquareState[,] Squares) {
            if (CollisionMap != null) {
                // Swapping the three maps under the old map's lock keeps a running Path from
                // seeing a partial swap.
                lock (CollisionMap) {
                    CollisionMap = Map;
                    Height = height;
                    SquareMap = Squares;
                }
            }
            else {
                CollisionMap = Map;
                Height = height;
                SquareMap = Squares;
            }
        }

        public byte[] Path(byte StartX, byte StartY, byte EndX, byte EndY) {
            IHIPathfinderValues Values;

            lock (CollisionMap) {
                Values = new IHIPathfinderValues(CollisionMap, Height);

                // Coordinates are bytes and cannot be negative, so only the upper bounds need
                // checking.
                if (EndX > CollisionMap.GetUpperBound(0) || EndY > CollisionMap.GetUpperBound(1))
                    return new byte[0];

                if (SquareMap[EndX, EndY] == SquareState.Closed)
                    return new byte[0];

                // The destination must be enterable by the same rules Add applies, and it must
                // differ from the start. Asking for the tile you stand on yields an empty path.
                if (!(EndX < CollisionMap.GetLength(0) && EndY < CollisionMap.GetLength(1)
                    && (CollisionMap[EndX, EndY] != 0 || (SquareMap[EndX, EndY] != SquareState.Closed && SquareMap[EndX, EndY] != SquareState.User))
                    && (StartX != EndX || StartY != EndY)))
                    return new byte[0];

                if (StartX > CollisionMap.GetUpperBound(0) || StartY > CollisionMap.GetUpperBound(1))
                    return new byte[0];

                // Node IDs start at 1, so ID 0 is free to mean "no parent" for the start node.
                Values.LastID++;
                Values.Count++;

                Values.BinaryHeap[Values.Count] = Values.LastID;
                Values.X[Values.LastID] = StartX;
                Values.Y[Values.LastID] = StartY;
                Values.H[Values.LastID] = (ushort)GetH(StartX, StartY, EndX, EndY);
                Values.Parent[Values.LastID] = 0;
                Values.G[Values.LastID] = 0;
                // H is the Manhattan distance in tiles, while G grows by 10 per straight step and
                // 14 per diagonal step.
                Values.F[Values.LastID] = (ushort)(Values.G[Values.LastID] + Values.H[Values.LastID]);

                while (Values.Count != 0) {
                    Values.Location = Values.BinaryHeap[1];

                    if (Values.X[Values.Location] == EndX && Values.Y[Values.Location] == EndY)
                        break;

                    // Move removes the popped node from the heap but leaves Location on it, so the
                    // Add calls below expand from that node.
                    Move(Values);

                    Add(-1, -1, EndX, EndY, Values);
                    Add(-1, 1, EndX, EndY, Values);
                    Add(1, -1, EndX, EndY, Values);
                    Add(1, 1, EndX, EndY, Values);
                    Add(-1, 0, EndX, EndY, Values);
                    Add(0, -1, EndX, EndY, Values);
                    Add(1, 0, EndX, EndY, Values);
                    Add(0, 1, EndX, EndY, Values);
                }
            }

            // An empty heap means every reachable tile was closed without reaching the goal.
            // Breaking out at the goal always leaves at least one node in the heap.
            if (Values.Count == 0)
                return new byte[0];

            // Parents are followed back until the node whose parent is the start. For example,
            // with start (0,0), goal (2,0) and the route (0,0)→(1,0)→(2,0), this stops at (1,0)
            // and returns {1, 0}. For an adjacent goal it returns the goal itself.
            while (!(Values.X[Values.Parent[Values.Location]] == StartX && Values.Y[Values.Parent[Values.Location]] == StartY))
                Values.Location = Values.Parent[Values.Location];

            return new byte[2] { Values.X[Values.Location], Values.Y[Values.Location] };
        }

        private int GetH(int X, int Y, int EndX, int EndY) {
            return Math.Abs(X - EndX) + Math.Abs(Y - EndY);
        }

        private void Add(sbyte iX, sbyte iY, byte EndX, byte EndY, IHIPathfinderValues Values) {
            // A negative offset from column or row 0 wraps the byte: 0 + -1 becomes 255, which
            // fails the bounds check below.
            byte X = (byte)(Values.X[Values.Location] + iX);
            byte Y = (byte)(Values.Y[Values.Location] + iY);
            ushort i = Values.Location;

            if (X > CollisionMap.GetUpperBound(0) || Y > CollisionMap.GetUpperBound(1))
                return;

            if (Values.Tiles[X, Y] == 2)
                return;

            if ((CollisionMap[X, Y] == 0 && (SquareMap[X, Y] == SquareState.Closed || SquareMap[X, Y] == SquareState.User))
                || (CollisionMap[X, Y] == 2 && (X != EndX || Y != EndY)))
                return;

            float newZ = Values.Z[X, Y];
            float oldZ = Values.Z[Values.X[i], Values.Y[i]];

            // For example, from height 1.0 a neighbour at 2.3 is rejected as too high, and one at
            // -2.5 is rejected as too deep.
            if (newZ > (oldZ + MinJump) || newZ < (oldZ - MaxJump))
                return;

            if (i > 0) {
                // A diagonal step is allowed only if both orthogonal tiles it cuts past are
                // neither 0 nor 2, so paths cannot squeeze between two blocked corners.
                if (Values.X[i] != X && Values.Y[i] != Y) {
                    if (CollisionMap[X, Values.Y[i]] == 0 || CollisionMap[X, Values.Y[i]] == 2)
                        return;

                    if (CollisionMap[Values.X[i], Y] == 0 || CollisionMap[Values.X[i], Y] == 2)
                        return;
                }
            }

            if (Values.Tiles[X, Y] == 1) {
                // Every node ID up to LastID is scanned for the open node on this tile.
                ushort j = 1;
                for (; j <= Values.LastID; j++) {
                    if (Values.X[j] == X && Values.Y[j] == Y)
                        break;
                }

                // A cheaper route through this node takes over the open node's parent and cost.
                if (Values.X[j] == Values.X[i] || Values.Y[j] == Values.Y[i]) {
                    if ((10 + Values.G[i]) < Values.G[j]) {
                        Values.Parent[j] = i;
                        Values.G[j] = (ushort)(10 + Values.G[i]);
                    }
                }
                else if ((14 + Values.G[i]) < Values.G[j]) {
                    Values.Parent[j] = i;
                    Values.G[j] = (ushort)(14 + Values.G[i]);
                }
                Values.F[j] = (ushort)(Values.G[j] + Values.H[j]);
            }
            else {
                Values.LastID++;
                Values.Count++;

                Values.BinaryHeap[Values.Count] = Values.LastID;
                Values.X[Values.LastID] = X;
                Values.Y[Values.LastID] = Y;
                Values.H[Values.LastID] = (ushort)GetH(X, Y, EndX, EndY);
                Values.Parent[Values.LastID] = i;

                if (X == Values.X[i] || Y == Values.Y[i])
                    Values.G[Values.LastID] = (ushort)(10 + Values.G[i]);
                else
                    Values.G[Values.LastID] = (ushort)(14 + Values.G[i]);

                Values.F[Values.LastID] = (ushort)(Values.G[Values.LastID] + Values.H[Values.LastID]);

                // The heap is 1-based, with the children of slot k at 2k and 2k+1. The new node
                // rises while its F is at most its parent's F.
                for (ushort j = Values.Count; j != 1; j /= 2) {
                    if (Values.F[Values.BinaryHeap[j]] <= Values.F[Values.BinaryHeap[j / 2]]) {
                        ushort tmp = Values.BinaryHeap[j / 2];
                        Values.BinaryHeap[j / 2] = Values.BinaryHeap[j];
                        Values.BinaryHeap[j] = tmp;
                    }
                    else
                        break;
                }

                // The tile is marked open so a later visit updates this node instead of adding a
                // second one.
                Values.Tiles[X, Y] = 1;
            }
        }

        private static void Move(IHIPathfinderValues Values) {
            // The popped node's tile is marked closed (2) so Add never reopens it. The last heap
            // entry then moves to the root and sinks.
            Values.Tiles[Values.X[Values.BinaryHeap[1]], Values.Y[Values.BinaryHeap[1]]] = 2;
            Values.BinaryHeap[1] = Values.BinaryHeap[Values.Count];
            Values.Count--;
            ushort i = 1;

            while (true) {
                ushort Previous = i;

                if (2 * Previous + 1 <= Values.Count) {
                    // The smaller-F child is picked, with the right child checked against the left
                    // winner. Ties move downward because the test uses >=.
                    if (Values.F[Values.BinaryHeap[Previous]] >= Values.F[Values.BinaryHeap[2 * Previous]])
                        i = (ushort)(2 * Previous);

                    if (Values.F[Values.BinaryHeap[i]] >= Values.F[Values.BinaryHeap[2 * Previous + 1]])
                        i = (ushort)(2 * Previous + 1);
                }
                else if (2 * Previous <= Values.Count) {
                    if (Values.F[Values.BinaryHeap[Previous]] >= Values.F[Values.BinaryHeap[2 * Previous]])
                        i = (ushort)(2 * Previous);
                }

                if (Previous != i) {
                    ushort tmp = Values.BinaryHeap[Previous];
                    Values.BinaryHeap[Previous] = Values.BinaryHeap[i];
                    Values.BinaryHeap[i] = tmp;
                }
                else
                    break;
            }
        }
    }

    public class IHIPathfinderValues {
        public byte[,] Tiles;
        public float[,] Z;
        public byte[] X;
        public byte[] Y;
        public ushort[] H;
        public ushort[] G;
        public ushort[] F;
        public ushort Count;
        public ushort LastID;
        public ushort[] BinaryHeap;
        public ushort[] Parent;
        public ushort Location;

        /// <summary>
        /// All per-node arrays have one slot per tile after slot 0, which no node uses, so every
        /// tile of the map can be opened. Z shares the height array and is not copied.
        /// </summary>
        public IHIPathfinderValues(byte[,] CollisionMap, float[,] Height) {
            Tiles = new byte[CollisionMap.GetLength(0), CollisionMap.GetLength(1)];
            // A node ID addresses slots in X, Y, H, G, F and Parent. BinaryHeap stores those IDs
            // by heap position.
            X = new byte[Tiles.Length + 1];
            Y = new byte[X.Length];
            Z = Height;
            H = new ushort[X.Length];
            G = new ushort[X.Length];
            F = new ushort[X.Length];
            Count = 0;
            LastID = 0;
            BinaryHeap = new ushort[X.Length];
            Parent = new ushort[X.Length];
            Location = 0;
        }
    }
}
