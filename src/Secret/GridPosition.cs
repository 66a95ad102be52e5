namespace Secret
{
    /// <summary>
    /// A cell of the board: X is the row and Y the column, as BoardManager and MultiBoardManager
    /// index m_board[X][Y].
    /// </summary>
    public struct GridPosition
    {
        public int X;
        public int Y;

        public GridPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static GridPosition operator +(GridPosition a, GridPosition b)
        {
            return new GridPosition(a.X + b.X, a.Y + b.Y);
        }

        public static bool operator ==(GridPosition a, GridPosition b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(GridPosition a, GridPosition b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is GridPosition && this == (GridPosition)obj;
        }

        public override int GetHashCode()
        {
            return X * 31 + Y;
        }
    }
}
