/*
 * Plain data shapes for an operation outcome: failure and success flags with lists of reasons,
 * errors and successes, and a generic form that also carries a value.
 */
using System.Collections.Generic;
using Melteria.Masterdata;

namespace Melteria.UserManagement.Helper.Dto;

public class ResultDto
{
    public bool IsFailed { get; set; }
    public bool IsSuccess { get; set; }
    public List<ReasonDto> Reasons { get; set; }
    public List<ErrorDto> Errors { get; set; }
    public List<SuccessDto> Successes { get; set; }
}

public class ResultDto<T> : ResultDto
{
    public T Value { get; set; }
    public T ValueOrDefault { get; set; }
}
