namespace SBO.DataAccess.AdoNet { } namespace SBO.DataAccess.Hana { }
