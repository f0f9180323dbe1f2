/*
 * Serializes an object into the Firestore REST document form: an outer object with a "fields" map,
 * where each property's value is wrapped in an object with one typed key, such as {"stringValue":
 * "x"}. Write rejects null and primitive roots and hands the rest to WriteComplexObject.
 * WriteComplexObject walks the public properties and calls WriteField for each. WriteField
 * recurses into dictionaries, enumerables and nested objects, and nested objects go back through
 * WriteComplexObject.
 */
using System;
using System.Collections;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FirebaseFirestoreSharp
{
    public class DocumentResourceConverter : JsonConverter<object>
    {
        /// <summary>
        /// Claiming every type sends any object serialized with these options through Write.
        /// </summary>
        public override bool CanConvert(Type typeToConvert)
        {
            return true;
        }

        public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            throw new NotSupportedException();
        }

        public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
        {
            if (value == null)
            {
                throw new ArgumentException("null values not allowed");
            }
            // A document must be an object with properties, so a bare number or bool cannot be the
            // root.
            if (value.GetType().IsPrimitive)
            {
                throw new ArgumentException("primitive types not allowed");
            }

            WriteComplexObject(writer, value);
        }

        private void WriteComplexObject(Utf8JsonWriter writer, object value)
        {
            writer.WriteStartObject();
            writer.WriteStartObject("fields");
            foreach (var prop in value.GetType().GetProperties())
            {
                var nameAttributes = prop.GetCustomAttributes(typeof(JsonPropertyNameAttribute), false);
                // A JsonPropertyName attribute overrides the field key, so DocumentResource.Name
                // is written as "name".
                string propertyName = (nameAttributes.Length == 1) ? ((JsonPropertyNameAttribute)nameAttributes[0]).Name : prop.Name;
                var propertyValue = prop.GetValue(value);

                writer.WritePropertyName(propertyName);
                // The declared property type picks the encoding, not the runtime type of the
                // value; a nullable type is encoded as the type it wraps.
                WriteField(writer, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType, propertyValue);
            }
            writer.WriteEndObject();
            writer.WriteEndObject();
        }

        /// <summary>
        /// Order of checks matters: strings and dictionaries are enumerable, so they must be
        /// matched before the general IEnumerable branch. Each branch closes the wrapper object it
        /// opened.
        /// </summary>
        private void WriteField(Utf8JsonWriter writer, Type type, object value)
        {
            writer.WriteStartObject();

            if (value == null)
            {
                writer.WriteNull("nullValue");
                writer.WriteEndObject();
            }
            else if (type == typeof(string))
            {
                writer.WriteString("stringValue", (string)value);
                writer.WriteEndObject();
            }
            else if (type == typeof(double))
            {
                writer.WriteNumber("doubleValue", (double)value);
                writer.WriteEndObject();
            }
            else if (type == typeof(int) || type.IsEnum)
            {
                // Enums are unboxed as int, so an enum value whose number is 2 becomes
                // {"integerValue": 2}.
                writer.WriteNumber("integerValue", (int)value);
                writer.WriteEndObject();
            }
            else if (type == typeof(long))
            {
                writer.WriteNumber("integerValue", (long)value);
                writer.WriteEndObject();
            }
            else if (type == typeof(bool))
            {
                writer.WriteBoolean("booleanValue", (bool)value);
                writer.WriteEndObject();
            }
            else if (type == typeof(DateTime))
            {
                // The value is converted to UTC first, and the writer emits it as an ISO 8601
                // string.
                writer.WriteString("timestampValue", ((DateTime)value).ToUniversalTime());
                writer.WriteEndObject();
            }
            else if (value is IDictionary dictionary)
            {
                // A dictionary becomes a map with one field per key.
                writer.WriteStartObject("mapValue");
                writer.WriteStartObject("fields");
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    // Entries have no declared type, so the runtime type picks the encoding. A
                    // null entry passes a null type but is caught by the nullValue branch first.
                    WriteField(writer, entry.Value?.GetType(), entry.Value);
                }
                writer.WriteEndObject();
                writer.WriteEndObject();

                writer.WriteEndObject();
            }
            else if (typeof(IEnumerable).IsAssignableFrom(type))
            {
                writer.WriteStartObject("arrayValue");
                writer.WriteStartArray("values");

                foreach (var item in (IEnumerable)value)
                {
                    WriteField(writer, item?.GetType(), item);
                }
                writer.WriteEndArray();
                writer.WriteEndObject();

                writer.WriteEndObject();
            }
            else if (type.IsPrimitive)
            {
                // Primitive types not matched above, such as float, short or char, are rejected.
                throw new ArgumentException("invalid type");
            }
            else
            {
                // The nested object's own {"fields": ...} object becomes the value of "mapValue",
                // and the next line closes the wrapper.
                writer.WritePropertyName("mapValue");
                WriteComplexObject(writer, value);
                writer.WriteEndObject();                
            }
        }
    }
}
