using MyAllProject.Controllers;
using System;
using Microsoft.OpenApi.Models;

class Program
{
    static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        //Add services to the container.
        builder.Services.AddEndpointsApiExplorer(); //führt ein Discover durch und baut diese dann in Swagger ein.
        builder.Services.AddSwaggerGen(option =>
        {
            option.SwaggerDoc("v1", new OpenApiInfo { Title = "MY ALL API", Version = "v1" });
        });
        // Without AddControllers, MapControllers finds no controllers and Swagger lists none of
        // their routes.
        builder.Services.AddControllers(); //Wichtig: Controller mit Routen nutzen Controllerbasierte Routen! OHNE geht swagger nicht!

        var app = builder.Build();

        //Configure the Http request pipeline.
        app.UseSwagger();
        app.UseSwaggerUI(option =>
        {
            // This path must match the "v1" document name given to SwaggerDoc.
            option.SwaggerEndpoint("/swagger/v1/swagger.json", "My All API v1");
            // Empty prefix serves the Swagger UI at the root.
            option.RoutePrefix = string.Empty;
        });

        app.MapControllers();

        //Test-Endpunkt
        app.MapGet("/", () => "Hello World!");


        app.Run();

        
    }
}
