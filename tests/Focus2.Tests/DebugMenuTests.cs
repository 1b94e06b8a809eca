namespace Focus2.Tests
{
}
