namespace TorneLix.ZenvaBex
{
}
