// Stand-in for the racing kit asset: the results screen only names its namespace.
namespace RacingGameKit
{
}
