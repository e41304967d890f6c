/*
 * A message holder with error and success subclasses that add nothing.
 */
namespace Melteria.Masterdata;

public class ReasonDto
{
    public string Message { get; set; }
}

public class ErrorDto : ReasonDto
{
}

public class SuccessDto : ReasonDto
{
}
