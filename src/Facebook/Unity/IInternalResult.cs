/*
 * Result that also carries a callback identifier and is visible only inside its assembly.
 */
namespace Facebook.Unity
{
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }
}
