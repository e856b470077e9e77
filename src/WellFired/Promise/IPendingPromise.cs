/*
 * The completing side of a promise, in forms without and with a value; each can resolve or reject
 * with an exception.
 */
namespace WellFired.Promise
{
  using System;

  public interface IPendingPromise
  {
		void Resolve();
    void Reject(Exception ex);
  }

  public interface IPendingPromise<PromisedT>
	{
    void Resolve(PromisedT value);
    void Reject(Exception ex);
	}
}
