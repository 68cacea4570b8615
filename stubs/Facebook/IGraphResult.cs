// Stand-in for the Facebook SDK for Unity: Facebook.Unity.IGraphResult.
namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
    }
}
