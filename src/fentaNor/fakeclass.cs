namespace fentaNor
{
    /// <summary>
    /// Three values held together (WalkSpotDetailController's trial rows: a name, a price, a count).
    /// </summary>
    public class fakeclass<T1, T2, T3>
    {
        public T1 Item1;
        public T2 Item2;
        public T3 Item3;

        public fakeclass(T1 item1, T2 item2, T3 item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }
    }
}
