namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// The service's answer: Result "OK" with the Record, or another Result with its Message.
    /// </summary>
    public class ServiceResult<T>
    {
        public string Result { get; set; }
        public string Message { get; set; }
        public T Record { get; set; }
    }
}
