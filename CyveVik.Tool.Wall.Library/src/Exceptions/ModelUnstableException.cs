/*
 * Exception types for the wall library. ModelIsInTensionException derives from
 * ModelUnstableException, so any catch of ModelUnstableException also receives it.
 */
using System;

namespace CyveVik.Tool.Wall.Library.Exceptions
{
    public class ModelCouldNotConvertToCyveVikException : Exception
	{
		public ModelCouldNotConvertToCyveVikException(string message) : base(message)
		{
		}
	}

	public class ModelUnstableException : Exception
	{
		public ModelUnstableException(string message) : base(message)
		{
		}
	}

	public class ModelIsInTensionException : ModelUnstableException
	{
		public ModelIsInTensionException(string message) : base(message)
		{
		}
	}
}
