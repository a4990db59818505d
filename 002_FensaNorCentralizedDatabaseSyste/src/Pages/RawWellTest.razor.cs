/*
 * Page restricted to the WellAllocation.Read policy that disposes its management field when the
 * page is disposed.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Wells;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize(Policy = "WellAllocation.Read")]
public partial class RawWellTest : IDisposable
{
	private RawWellTestManagement management = default!;
	private bool isDisposed;

	void IDisposable.Dispose()
	{
		// The flag makes repeated Dispose calls dispose management only once.
		if(isDisposed == false)
		{
			management.Dispose();
			isDisposed = true;
		}
	}
}
