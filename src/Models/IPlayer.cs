/*
 * Contract with one awaitable call that takes a YouTube id string.
 */
using System.Threading.Tasks;

namespace learnmgmt.Models
{
    public interface IPlayer
    {
        Task OpenPlayer(string youtubeid);
    }
}
