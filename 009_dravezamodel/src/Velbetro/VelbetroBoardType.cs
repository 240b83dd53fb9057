namespace draveza.model.Velbetro
{
    /// <summary>
    /// Board numbers skip 69, which belongs to PC, so Board5 is 70.
    /// </summary>
    public enum VelbetroBoardType : byte
    {
        /// <summary>
        /// Board of the PC
        /// </summary>
        PC = 69,
        Board1 = 65,
        Board2 = 66,
        Board3 = 67,
        Board4 = 68,
        Board5 = 70,
        Board6 = 71,
        Board7 = 72,
        Board8 = 73,
        Board9 = 74,
        Board10 = 75,
    }
}
