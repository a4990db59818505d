/*
 * Success is set only by the two success constructors. Error results keep its default of false, so
 * Failure is true for them, and they carry their message twice: as Message and as a single Error.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Results
{
    /// <summary>
    /// What a MediatR handler answers: success or failure and a message; Result&lt;T&gt; adds the data.
    /// </summary>
    public abstract class Result
    {
        /// <summary>
        /// Protected init means only the derived constructors can set it, and a result can't change
        /// after it is built.
        /// </summary>
        public bool Success { get; protected init; }

        public bool Failure => !Success;

        public string Message { get; protected init; }
    }

    public abstract class Result<T> : Result
    {
        public T Data { get; protected init; }
    }

    public class ResultSuccess : Result
    {
        /// <summary>
        /// Message stays null on success results.
        /// </summary>
        public ResultSuccess()
        {
            Success = true;
        }
    }

    public class ResultSuccess<T> : Result<T>
    {
        public ResultSuccess(T data)
        {
            Success = true;
            Data = data;
        }
    }

    public class ResultError : Result, IResultError
    {
        public ResultError(string message)
        {
            Message = message;
            // Errors always holds exactly one Error, with the same text as Message.
            Errors = [new Error(message)];
        }

        public IReadOnlyCollection<Error> Errors { get; }
    }

    public class ResultError<T> : Result<T>, IResultError
    {
        public ResultError(string message)
        {
            Message = message;
            Errors = [new Error(message)];
        }

        public IReadOnlyCollection<Error> Errors { get; }
    }

    public record Error(string Message);
}
