namespace BriteTix
{
    /// <summary>
    /// DevConn at the larger size of the single step 3
    /// </summary>
    public class LargeDevConn : DevConn
    {
        public LargeDevConn()
        {
            Width = 480;
            Height = 270;
        }
    }
}
