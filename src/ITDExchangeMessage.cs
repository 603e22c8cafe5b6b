using TDMedia;

namespace TDDrawUser
{   
}
