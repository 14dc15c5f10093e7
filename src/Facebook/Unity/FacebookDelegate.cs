namespace Facebook.Unity
{
    /// <summary>
    /// Callback for all facebook calls that require a result.
    /// </summary>
    /// <typeparam name='T'>
    /// Type that implements <see cref="Facebook.Unity.IResult"/>.
    /// </typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
