/*
 * Carries the outcome of a password prompt: the parameterless constructor means the user
 * cancelled, which CanceledByUser detects as a null Password.
 */
namespace Exodus.UMETouch.Settings2.Model
{
    public class PasswordResult
    {
        public PasswordResult()
        {
            Password = null;
        }

        public PasswordResult(string password)
        {
            Password = password;
        }

        public string Password { get; private set; }
        public bool CanceledByUser { get { return Password == null; } }
    }
}
