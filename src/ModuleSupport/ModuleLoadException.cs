/*
 * Defines the exceptions raised when a module fails to load. The base type only passes its message
 * and inner exception to Exception. The derived type also carries a second, nested exception
 * raised after the primary one. It keeps that exception through serialization by writing and
 * reading it under the key NestedException, and ToString prints both exceptions between marker
 * lines.
 */
namespace ModuleSupport
{
	using System;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters;

	[Serializable]
	internal class ModuleLoadException : Exception
	{
        public const string Nested =
@"A nested exception occurred after the primary exception that caused the C++ module to fail to load.
";

        protected ModuleLoadException(
			SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(
			string message, Exception innerException) : 
			base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}
	}

	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private const string formatString =
@"
{0}: {1}
--- Start of primary exception ---
{2}
--- End of primary exception ---

--- Start of nested exception ---
{3}
--- End of nested exception ---
";

		private Exception nestedException_;

		protected ModuleLoadExceptionHandlerException(
			SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{
			// Reads back the value that GetObjectData stores, so the two key strings must match
			// exactly.
			this.NestedException = (Exception) 
				info.GetValue("NestedException", typeof(Exception));
		}

		public ModuleLoadExceptionHandlerException(
			string message, Exception innerException,
            Exception nestedException)
			: base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		public Exception NestedException
		{
			get { return nestedException_; }
			set { nestedException_ = value; }
		}

		/// <summary>
		/// Builds its text from the type name, message, inner exception and nested exception,
		/// putting empty strings in place of nulls so every format slot gets a value.
		/// </summary>
		public override string ToString()
		{
			string innerString;
			string nestedString;

			if (this.InnerException != null)
			{
				innerString = this.InnerException.ToString();
			}
			else
			{
				innerString = String.Empty;
			}

			if (this.NestedException != null)
			{
				nestedString = this.NestedException.ToString();
			}
			else
			{
				nestedString = String.Empty;
			}

			object[] args = new object[]
			{
				this.GetType(),
				this.Message != null ? this.Message : String.Empty,
				innerString != null ? innerString : String.Empty,
				nestedString != null ? nestedString : String.Empty
			};

			return String.Format(formatString, args);
		}

		[System.Security.SecurityCritical]
		public override void GetObjectData(
			SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Adds the nested exception next to the base fields under the key that the
			// serialization constructor reads.
			info.AddValue("NestedException", this.NestedException, typeof(Exception));
		}
	}
}
