namespace Galmeria.Phoenix.BusinessLogic.CloudServices
{
    /// <summary>
    /// Outcome of one call to the Dashboard cloud: the value on success, else a message that says
    /// why it failed.
    /// </summary>
    public class CloudApiCallResult<T>
    {
        public bool IsSuccess { get; set; }

        public T Value { get; set; }

        public string ErrorMessage { get; set; }
    }
}
