/*
 * Enumerations for chess-like board logic: which side plays, piece kinds from KING to PAWN, line
 * directions, and how many moves a piece has.
 */
namespace QuaraVan
{
    public enum TypePlay
    {
        None = 0,
        My = 1,
        Other = 2,
    }

    public enum PowerType
    {
        NONE = 0,
        KING = 1,
        QING = 2,
        ROOK = 3,
        BISHOP = 4,
        KNIGHT = 5,
        PAWN = 6,
    }

    public enum VecLine
    {
        NONE = 0,
        COL = 1,
        ROW = 2,
        TILTE = 3,
        R_C = 4,
        ALL = 5,
        RIZI = 6,
    }

    public enum StepCount//可走棋子走法数量类型
    {
        NONE = 0,//不可走
        ONE = 1,//一
        Many = 2,//多
    }
}
