// Stand-in for Volo.Abp.Localization, which no registry here serves: localizes from the
// {"culture": ..., "texts": {...}} JSON files under each resource's virtual paths.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.VirtualFileSystem;

namespace Volo.Abp.Localization;

public class JsonStringLocalizerFactory : IStringLocalizerFactory
{
    private readonly AbpLocalizationOptions _localizationOptions;
    private readonly AbpVirtualFileSystemOptions _fileSystemOptions;
    private readonly ConcurrentDictionary<Type, JsonStringLocalizer> _localizers = new();

    public JsonStringLocalizerFactory(IOptions<AbpLocalizationOptions> localizationOptions,
        IOptions<AbpVirtualFileSystemOptions> fileSystemOptions)
    {
        _localizationOptions = localizationOptions.Value;
        _fileSystemOptions = fileSystemOptions.Value;
    }

    public IStringLocalizer Create(Type resourceSource) => Get(resourceSource);

    /// <summary>
    /// Throws here, while ABP's localizer factory passes name-based requests on to its inner
    /// factory.
    /// </summary>
    public IStringLocalizer Create(string baseName, string location) =>
        throw new NotSupportedException("Resources are created by type.");

    private JsonStringLocalizer Get(Type resourceType) => _localizers.GetOrAdd(resourceType, type =>
    {
        // A type missing from Resources throws KeyNotFoundException here, whereas ABP's factory
        // falls back to its inner factory.
        var resource = _localizationOptions.Resources[type];
        return new JsonStringLocalizer(resource.DefaultCultureName, ReadTexts(resource),
            resource.BaseResourceTypes.Select(Get).ToList());
    });

    private Dictionary<string, Dictionary<string, string>> ReadTexts(LocalizationResource resource)
    {
        var textsByCulture = new Dictionary<string, Dictionary<string, string>>();
        var files = from path in resource.VirtualJsonPaths
            from fileSet in _fileSystemOptions.FileSets
            from file in fileSet.GetDirectoryContents(path)
            where file.Name.EndsWith(".json", StringComparison.OrdinalIgnoreCase)
            select file;

        foreach (var file in files)
        {
            using var stream = file.CreateReadStream();
            using var json = JsonDocument.Parse(stream);
            var culture = json.RootElement.GetProperty("culture").GetString();
            if (!textsByCulture.TryGetValue(culture, out var texts))
            {
                textsByCulture[culture] = texts = new Dictionary<string, string>();
            }

            foreach (var text in json.RootElement.GetProperty("texts").EnumerateObject())
            {
                texts[text.Name] = text.Value.GetString();
            }
        }

        return textsByCulture;
    }
}

public class JsonStringLocalizer : IStringLocalizer
{
    private readonly string _defaultCultureName;
    private readonly Dictionary<string, Dictionary<string, string>> _textsByCulture;
    private readonly List<JsonStringLocalizer> _baseLocalizers;

    public JsonStringLocalizer(string defaultCultureName, Dictionary<string, Dictionary<string, string>> textsByCulture,
        List<JsonStringLocalizer> baseLocalizers)
    {
        _defaultCultureName = defaultCultureName;
        _textsByCulture = textsByCulture;
        _baseLocalizers = baseLocalizers;
    }

    public LocalizedString this[string name] =>
        Find(name) is { } value ? new LocalizedString(name, value) : new LocalizedString(name, name, true);

    public LocalizedString this[string name, params object[] arguments]
    {
        get
        {
            var text = this[name];
            return new LocalizedString(name, string.Format(text.Value, arguments), text.ResourceNotFound);
        }
    }

    /// <summary>
    /// Throws here, while ABP's localizer returns the resource's texts.
    /// </summary>
    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) =>
        throw new NotSupportedException("Texts are looked up by name.");

    // The current UI culture, then its parents, then the resource's default culture, then the base resources.
    private string Find(string name)
    {
        foreach (var culture in CultureNames())
        {
            if (_textsByCulture.TryGetValue(culture, out var texts) && texts.TryGetValue(name, out var value))
            {
                return value;
            }
        }

        return _baseLocalizers.Select(baseLocalizer => baseLocalizer.Find(name)).FirstOrDefault(value => value != null);
    }

    private IEnumerable<string> CultureNames()
    {
        for (var culture = CultureInfo.CurrentUICulture; culture.Name != ""; culture = culture.Parent)
        {
            yield return culture.Name;
        }

        yield return _defaultCultureName;
    }
}
