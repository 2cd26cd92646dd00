// Stand-in for the engine's file access, its editor attributes and its object serializer.
// Relative paths are taken from the application's folder; the serializer hands on to
// Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Duality.IO
{
	public enum FileAccessMode
	{
		Read
	}

	public static class FileOp
	{
		public static Stream Open(string path, FileAccessMode mode)
		{
			return File.OpenRead(Path.Combine(AppContext.BaseDirectory, path));
		}
	}

	public static class DirectoryOp
	{
		public static IEnumerable<string> GetFiles(string path)
		{
			return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, path));
		}
	}

	public static class PathOp
	{
		public static string GetFileName(string path)
		{
			return Path.GetFileName(path);
		}
	}
}

namespace Duality.Editor
{
	[Flags]
	public enum MemberFlags
	{
		Invisible = 1,
		ReadOnly = 2
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class EditorHintFlagsAttribute : Attribute
	{
		public EditorHintFlagsAttribute(MemberFlags flags)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class EditorHintDecimalPlacesAttribute : Attribute
	{
		public EditorHintDecimalPlacesAttribute(int places)
		{
		}
	}
}

namespace Duality.Serialization
{
	/// <summary>
	/// Writes and reads whole object graphs: every instance field, private ones of internal types
	/// included, except those marked not to be serialized. Objects are rebuilt without running a
	/// constructor, and an object reached twice, in a cycle too, is read back as one instance.
	/// </summary>
	public class BinarySerializer
	{
		private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			PreserveReferencesHandling = PreserveReferencesHandling.Objects,
			TypeNameHandling = TypeNameHandling.Auto
		});

		public Stream TargetStream { get; set; }

		public void WriteObject(object obj)
		{
			using (var writer = new StreamWriter(TargetStream, leaveOpen: true))
			{
				serializer.Serialize(writer, obj);
			}
		}

		public T ReadObject<T>()
		{
			using (var reader = new StreamReader(TargetStream, leaveOpen: true))
			{
				return (T)serializer.Deserialize(reader, typeof(T));
			}
		}

		private class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return DontSerializeAttribute.SerializedFields(objectType).ToList<MemberInfo>();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.PropertyName = member.DeclaringType.Name + "." + member.Name;
				property.Readable = true;
				property.Writable = true;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				contract.DefaultCreatorNonPublic = false;
				return contract;
			}
		}
	}
}
