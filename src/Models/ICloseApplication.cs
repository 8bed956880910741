/*
 * Contract with a synchronous close call and an awaitable token save taking a user id.
 */
using System.Threading.Tasks;

namespace learnmgmt.Models
{
    public interface ICloseApplication
    {
        void closeApplication();
        Task SaveToken(string userid);
    }
}
