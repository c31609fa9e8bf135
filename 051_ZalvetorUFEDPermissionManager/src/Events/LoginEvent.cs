/*
 * Published when a user has logged in through the login view; the payload is the user.
 */
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.UFEDPermissionManager.DataObjects;

namespace Zalvetor.UFEDPermissionManager.Events
{
    public class LoginEvent : CompositeEvent<User>
    {
    }
}
