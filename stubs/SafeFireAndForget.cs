// Stand-in for the NuGet package AsyncAwaitBestPractices, which is not served here: only the one
// member that the program calls.
using System;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices;

public static class SafeFireAndForgetExtensions
{
    /// <summary>
    /// Lets the task run on without blocking the caller; an exception it throws does not reach
    /// the caller.
    /// </summary>
    public static async void SafeFireAndForget(this Task task)
    {
        try
        {
            await task;
        }
        catch (Exception)
        {
        }
    }
}
