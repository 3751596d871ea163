/*
 * Abstract base for the four listed variants, each of which fixes Rodzaj to its own code. Property
 * names come from the Newtonsoft attributes, and polymorphism comes from the System.Text.Json
 * attributes.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

[JsonDerivedType(typeof(Przedsiebiorca))]
[JsonDerivedType(typeof(OsobaFizyczna))]
[JsonDerivedType(typeof(Jsfp))]
[JsonDerivedType(typeof(StronaJsfp))]
[JsonPolymorphic]
public abstract record StronaUmowy(
    [property: JsonProperty("rodzaj")]
    string Rodzaj,
    [property: JsonProperty("kraj")]
    string Kraj,
    [property: JsonProperty("czyKonsorcjum")]
    bool? CzyKonsorcjum
);
