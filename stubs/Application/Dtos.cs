// Stand-in for Volo.Abp.Ddd.Application.Contracts (not served here): the DTO base classes the module uses.
using System.Collections.Generic;

namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; } = default!;
}

public class ListResultDto<T>
{
    public ListResultDto(IReadOnlyList<T> items)
    {
        Items = items;
    }

    /// <summary>
    /// Null items stay null here; ABP's getter returns an empty list instead.
    /// </summary>
    public IReadOnlyList<T> Items { get; set; }
}

public class PagedResultDto<T> : ListResultDto<T>
{
    public PagedResultDto(long totalCount, IReadOnlyList<T> items) : base(items)
    {
        TotalCount = totalCount;
    }

    public long TotalCount { get; set; }
}

public class PagedAndSortedResultRequestDto
{
    public int SkipCount { get; set; }
    public int MaxResultCount { get; set; } = 10;
    public string? Sorting { get; set; }
}
