/*
 * Opens a browser at a URL and waits for its result; Close stops any waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.Oidc
{
  public interface ISystemBrowser: IDisposable
  {
    Task<BrowserResult> InvokeAsync(
            BrowserOptions options = null,
            CancellationToken cancellationToken = default);
    void Close();
  }
}
