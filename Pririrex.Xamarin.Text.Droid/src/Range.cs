namespace Pririrex.Xamarin.Text.Droid
{
    /// <summary>
    /// A value that applies to Length characters from Start.
    /// </summary>
    internal class Range<T>
    {
        public Range(T data, int start, int length)
        {
            Data = data;
            Start = start;
            Length = length;
        }

        public T Data { get; }
        public int Start { get; }
        public int Length { get; }
    }
}
