using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Grpc.Core;

namespace draveza.service.client
{
  public static class StreamExtensions
  {
    /// <summary>
    /// EnumeratorCancellation also merges a token given through WithCancellation. The loop ends
    /// when the server completes the stream. A cancelled token makes MoveNext throw.
    /// </summary>
    public static async IAsyncEnumerable<T> AsAsyncEnumerable<T>(this IAsyncStreamReader<T> stream, [EnumeratorCancellation] CancellationToken token)
    {
      while(await stream.MoveNext(token))
      {
        yield return stream.Current;
      }
    }
  }
}
