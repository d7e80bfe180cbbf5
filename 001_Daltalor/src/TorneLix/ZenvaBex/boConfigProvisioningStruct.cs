using Daltalor.BO;
namespace TorneLix.ZenvaBex
{
}
