/*
 * Empty class; it declares no actions, so it serves no endpoints.
 */
namespace MyAllProject.Controllers
{
    public class UserController
    {
    }
}
