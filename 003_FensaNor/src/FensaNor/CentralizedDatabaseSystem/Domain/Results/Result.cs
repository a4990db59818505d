namespace FensaNor.CentralizedDatabaseSystem.Domain.Results
{
    /// <summary>
    /// What a MediatR handler answers: success or failure, a message, and the data.
    /// </summary>
    public abstract class Result<T>
    {
        public bool Success { get; protected init; }

        public bool Failure => !Success;

        public string Message { get; protected init; }

        public T Data { get; protected init; }
    }

    public class ResultSuccess<T> : Result<T>
    {
        public ResultSuccess(T data)
        {
            Success = true;
            Data = data;
        }
    }

    public class ResultError<T> : Result<T>
    {
        public ResultError(string message)
        {
            Message = message;
        }
    }
}
