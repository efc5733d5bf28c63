// Lets the tests reach the framework's internal controllers and forms, as the add-on's own code does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SBO.Tests")]
