/*
 * Interface exposing a read-only UserModel property for types that carry a user model.
 */
namespace Reusable.Models
{
    public interface IUserModel
    {
        UserModel UserModel { get; }
    }
}
