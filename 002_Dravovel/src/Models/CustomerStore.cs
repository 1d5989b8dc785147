using Dravovel.Db;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravovel.Models
{
    public partial class CustomerStore : BaseEntity
    {
    }
}
